/*
 * Gives the normal cumulative probability at x for mean my and spread sigma by standardising x.
 */
namespace Raldator.Analytics
{
  public class IntegralGaussDistribution
  {        
    private IntegralGaussDistribution()
    {}

    public static double Calculate(double my, double sigma, double x)
    {
      // Near-zero sigma is treated as a step, and x equal to my returns 0.
      if (sigma < 0.0001)
      {
        if (x > my) return 1.0;
        else return 0.0;
      }
      return IntegralNormalizedGaussDistribution.Calculate((x - my) / sigma);
    }
  }
}
