/*
 * Approximates the standard normal cumulative probability by evaluating it at |x| and reflecting
 * the result for negative inputs.
 */
using System;

namespace Raldator.Analytics
{
  public class IntegralNormalizedGaussDistribution
  {
    private IntegralNormalizedGaussDistribution()
    {}

    public static double Calculate(double x)
    {
      double a = 0.31938153;
      double b = -0.356563782;
      double c = 1.781477937;
      double d = -1.821255978;
      double e = 1.330274429;
      double f = 3.141592654;
      double g = Math.Abs(x);
      // h falls in (0, 1] and reaches 1 at x=0.
      double h = 1.0 / (1.0 + 0.2316419 * g);
      double i = Math.Pow(h, 2.0);
      double j = Math.Pow(h, 3.0);
      double k = Math.Pow(h, 4.0);
      double l = Math.Pow(h, 5.0);
      double m = a * h + b * i + c * j + d * k + e * l;
      
      // At x=0, h=1 gives m≈1.2533 and n≈0.5.
      double n = 1.0 - m / Math.Sqrt(2.0 * f) * Math.Exp(-g * g / 2.0);

      if (x < 0.0) 
      {
        // n was computed for |x|, so 1-n gives the lower tail.
        n = 1.0 - n;
      }
      return n;
    }
  }
}
