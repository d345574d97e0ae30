// Stand-in for the helper library cs_net_lib: comparisons of two doubles within a small tolerance.
namespace cs_net_lib
{
    public static class Compare
    {
        const double Tolerance = 0.0001;

        public static bool GT(double a, double b)
        {
            return a - b > Tolerance;
        }

        public static bool LT(double a, double b)
        {
            return b - a > Tolerance;
        }
    }
}
