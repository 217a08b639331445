namespace CatNameGenerator.Core
{
    public static class Helper
    {
        /// <summary>
        /// Every first letter of the names in both data files, in Polish alphabetical order, so
        /// that names sort by their first letter and the A-Z list gets one chip a letter.
        /// </summary>
        public static readonly List<string> Alphabet = new()
        {
            "A", "B", "C", "D", "E", "F", "G", "H", "I", "J", "K", "L", "Ł", "M", "N",
            "O", "P", "Q", "R", "S", "Ś", "T", "U", "V", "W", "X", "Y", "Z", "Ż"
        };
    }
}
