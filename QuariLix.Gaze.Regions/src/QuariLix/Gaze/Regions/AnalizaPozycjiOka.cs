/*
 * Defines the kinds of eye state and a struct that records one state as a time span plus a range
 * of eye-position numbers, from which it derives a duration in milliseconds, a position count and
 * a one-line text summary.
 */
using System;

namespace QuariLix.Gaze.Regions
{
  public class AnalizaPozycjiOka
  {
    #region TypStanuOka
    public enum TypStanuOka
    {
      Nieokreślony,
      Fiksacja,
      Sakada,
      Mrugnięcie
    }
    #endregion


    #region StanyOka
    public struct StanOka
    {
      public TypStanuOka TypStanu;
      public DateTime CzasRozpoczęcia;
      public DateTime CzasZakończenia;
      public int PoczątkowyNumerPozycjiOka;
      public int KońcowyNumerPozycjiOka;

      public double CzasTrwaniaMilisekundy
      {
        get
        {
          // Comes out negative when the end time precedes the start time.
          return (CzasZakończenia - CzasRozpoczęcia).TotalMilliseconds;
        }
      }

      public int LiczbaPozycjiOka
      {
        get
        {
          // Plain difference of the two numbers: start 10 and end 15 give 5.
          return this.KońcowyNumerPozycjiOka - this.PoczątkowyNumerPozycjiOka;
        }
      }

      public override string ToString()
      {
        return this.TypStanu.ToString() +
          ", czas: " + this.CzasRozpoczęcia.ToLongTimeString() +
          " - " + this.CzasZakończenia.ToLongTimeString() +
          " (" + this.CzasTrwaniaMilisekundy +
          " ms), n=" + this.PoczątkowyNumerPozycjiOka.ToString() +
          " - " + this.KońcowyNumerPozycjiOka.ToString() +
          " (" + this.LiczbaPozycjiOka.ToString() + ")";
      }
    }
    #endregion
  }
}
