using System.Collections.Generic;

namespace Biometrics
{
    public static class BiometricsAuxiliary
    {
        /// <summary>
        /// Index of the first element equal to elementToFind, or -1 when there is none.
        /// </summary>
        public static int findElementInList(List<string> list, string elementToFind)
        {
            return list.IndexOf(elementToFind);
        }
    }
}
