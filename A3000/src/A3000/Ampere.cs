using System;

namespace A3000
{
    /// <summary>
    /// Stromgrenzen der Aktoren (Anschlusslimit min/max). Die Knoten speichern nur den Index in
    /// diese Tabellen (BasicCfg.Actor1Low/High, Actor2Low/High); der Manager zeigt die Texte an.
    /// </summary>
    public static class Ampere
    {
        private const int Step = 50;            // mA je Stufe
        public const int MaxValue = 30;         // hoechster Index (0..1500 mA)
        public static string[] LowBorders = new string[0];
        public static string[] HighBorders = new string[0];

        public static void Init()
        {
            LowBorders = new string[MaxValue + 1];
            HighBorders = new string[MaxValue + 1];
            for (int i = 0; i <= MaxValue; i++)
            {
                LowBorders[i] = ">= " + (i * Step) + " mA";
                HighBorders[i] = "<= " + (i * Step) + " mA";
            }
        }
    }
}
