namespace ZSDKlient.Logika.Zasoby
{
    public static class Stale
    {
        /// <summary>
        /// Nazwa srodowiska klienckiego w komunikatach diagnostyki.
        /// </summary>
        public const string NazwaSrodowiskaKlient = "ZSD Klient";
    }
}
