// Stand-in for the plug-in's hidden string table: nothing is decoded, the number comes back as text.
namespace CS_Roof_generator_Net_m072
{
    static class StringResolver
    {
        public static string GetString(int id)
        {
            return id.ToString();
        }
    }
}
