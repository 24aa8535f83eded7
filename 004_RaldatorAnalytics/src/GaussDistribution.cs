/*
 * Evaluates the normal probability density at x for mean my and standard deviation sigma.
 */
using System;

namespace Raldator.Analytics
{
  public class GaussDistribution
  {        
    private GaussDistribution()
    {}

    public static double Calculate(double my, double sigma, double x)
    {
      double a = 1.0 / (sigma * Math.Sqrt(2.0 * Math.PI));
      x -= my;
      double b = -x * x / (sigma * sigma * 2.0);
      // Example: my=0, sigma=1, x=0 gives about 0.3989.
      double c = a * Math.Exp(b);
      
      return c;
    }
  }
}
