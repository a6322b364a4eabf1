/*
 * Holds timed event records: an abstract event with a time and description that sorts by time, and
 * an eye-position change that adds a screen name, elapsed times, position, velocity vector and
 * speed.
 */
using System;
using QuariLix.Geometry;

namespace QuariLix.Gaze.Regions
{
  public class RejestryZdarzeń
  {
    #region OperacjaNaObszarze  
    public abstract class Zdarzenie : IComparable<Zdarzenie>
    {
      public DateTime Czas;
      public string OpisZdarzenia;

      /// <summary>
      /// Compares only Czas, so sorting a list of events orders it chronologically; a null argument
      /// throws.
      /// </summary>
      public int CompareTo(Zdarzenie inneZdarzenie)
      {
        return this.Czas.CompareTo(inneZdarzenie.Czas);
      }

      public string CzasToString()
      {
        return this.Czas.ToLongTimeString() + " (" + this.Czas.Ticks + ")";
      }
    }
    #endregion


    #region ZmianaPozycjiOka
    public class ZmianaPozycjiOka : Zdarzenie
    {
      public string NazwaEkranu;
      public float CzasOdRozpoczeciaMilisekundy;
      public float CzasOdPoprzedniegoMilisekundy;
      public Point Pozycja;
      public PointF Prędkość;
      public float Szybkość;

      public override string ToString()
      {
        // One tab-separated line: ticks, both elapsed times, X and Y of the position, X and Y of
        // the velocity, speed, then screen name.
        return Czas.Ticks + "\t" +
          this.CzasOdRozpoczeciaMilisekundy
          + "\t"
          + this.CzasOdPoprzedniegoMilisekundy
          + "\t"
          + this.Pozycja.X + "\t" + this.Pozycja.Y
          + "\t" +
          this.Prędkość.X + "\t" + this.Prędkość.Y
          + "\t" +
          this.Szybkość
          + "\t" +
          this.NazwaEkranu;
      }
    }
    #endregion
  }
}
