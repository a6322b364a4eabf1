using System.Xml.Serialization;
using QuariLix.Gaze.Regions;

namespace PRIRIVIO.Cyvino.Biblioteka
{
  /// <summary>
  /// Per-area totals for blinks, fixations and saccades; averages and rates are computed from them,
  /// not stored.
  /// </summary>
  [XmlRoot("StatystykaObszaru")]
  [XmlType("Statystyki")]
  public class StatystykaObszaru
  {
    //nazwa sceny
    private string nazwaSceny;
    //nazwa obszaru
    private string nazwaObszaru;
    //kod badania
    private string kodBadania;
    //temat
    private string temat;
    //stymulacja
    private string impuls;
    //czas początkowy
    private double czasPoczątkowy;
    //czas końcowy
    private double czasKońcowy;

    //liczba mrugnięć przypadających na ten obszar
    private int liczbaMrugnięć;
    //całkowity czas mrugania w obrębie obszaru
    private double całkowityCzasTrwaniaMrugnięć;
    //maksymalny czas pojedynczego mrugnięcia w obrębie obszaru
    private double maksymalnyCzasMrugnięcia;
    //minimalny czas pojedynczego mrugnięcia w obrębie obszaru
    private double minimalnyCzasMrugnięcia;

    //liczba fiksacji przypadających na ten obszar
    private int liczbaFiksacji;
    //całkowity czas fiksacji w obrębie obszaru
    private double całkowityCzasTrwaniaFiksacji;
    //maksymalny czas trwania pojedynczej fiksacji w obrębie obszaru
    private double maksymalnyCzasTrwaniaFiksacji;
    //minimalny czas trwania pojedynczej fiksacji w obrębie obszaru
    private double minimalnyCzasTrwaniaFiksacji;
    //całkowite rozproszenie fiksacji w obrębie obszaru
    private double całkowiteRozproszenieFiksacji;
    //maksymalne rozproszenie fiksacji w obrębie obszaru
    private double maksymalneRozproszenieFiksacji;
    //minimalne rozproszenie fiksacji w obrębie obszaru
    private double minimalneRozproszenieFiksacji;

    //liczba sakkad przypadających na ten obszar
    private int liczbaSakkad;
    //całkowity czas sakkad w ramach obszaru
    private double całkowityCzasTrwaniaSakkad;
    //maksymalny czas pojedyńczej sakkady  w ramach obszaru
    private double maksymalnyCzasTrwaniaSakkad;
    //minimalny czas pojedyńczej sakkady  w ramach obszaru
    private double minimalnyCzasTrwaniaSakkad;
    //całkowita amplituda sakkad  w ramach obszaru
    private double całkowitaAmplitudaSakkad;
    //maksymalna amplituda sakkady  w ramach obszaru
    private double maksymalnaAmplitudaSakkady;
    //minimalna amplituda sakkady  w ramach obszaru
    private double minimalnaAmplitudaSakkady;
    //całkowita prędkość sakkad  w ramach obszaru
    private double całkowitaPrędkośćSakkad;
    //maksymalna prędkość sakkady  w ramach obszaru
    private double maksymalnaPrędkośćSakkady;
    //minimalna prędkość sakkady  w ramach obszaru
    private double minimalnaPrędkośćSakkady;

    #region properties
    public string NazwaSceny
    {
      get { return nazwaSceny; }
      set { nazwaSceny = value; }
    }

    public string NazwaObszaru
    {
      get { return nazwaObszaru; }
      set { nazwaObszaru = value; }
    }

    public string KodBadania
    {
      get { return kodBadania; }
      set { kodBadania = value; }
    }

    public string Temat
    {
      get { return temat; }
      set { temat = value; }
    }

    public string Impuls
    {
      get { return impuls; }
      set { impuls = value; }
    }

    public double CzasPoczątkowy
    {
      get { return czasPoczątkowy; }
      set { czasPoczątkowy = value; }
    }

    public double CzasKońcowy
    {
      get { return czasKońcowy; }
      set { czasKońcowy = value; }
    }

    public int LiczbaMrugnięć
    {
      get { return liczbaMrugnięć; }
      set { liczbaMrugnięć = value; }
    }

    /// <summary>
    /// Count divided by a fixed 60, whatever CzasPoczątkowy and CzasKońcowy hold.
    /// </summary>
    public double CzęstotliwośćMrugnięć
    {
      get { return (double)LiczbaMrugnięć / 60.0; }
      // Read-only in effect; assigning it throws CyvinoException. The same holds for every other
      // derived rate and average property below.
      set { throw new CyvinoException("Setter is not supported"); }
    }

    public double CałkowityCzasTrwaniaMrugnięć
    {
      get { return całkowityCzasTrwaniaMrugnięć; }
      set { całkowityCzasTrwaniaMrugnięć = value; }
    }

    public double ŚredniCzasTrwaniaMrugnięć
    {
      // A zero count gives 0 instead of dividing by zero; 3 blinks totalling 450 gives 150.
      get { return (LiczbaMrugnięć == 0 ? 0 : CałkowityCzasTrwaniaMrugnięć / LiczbaMrugnięć); }
      set { throw new CyvinoException("Setter is not supported"); }
    }

    public double MaksymalnyCzasMrugnięcia
    {
      get { return maksymalnyCzasMrugnięcia; }
      set { maksymalnyCzasMrugnięcia = value; }
    }

    public double MinimalnyCzasMrugnięcia
    {
      get { return minimalnyCzasMrugnięcia; }
      set { minimalnyCzasMrugnięcia = value; }
    }

    public int LiczbaFiksacji
    {
      get { return liczbaFiksacji; }
      set { liczbaFiksacji = value; }
    }

    public double CzęstotliwośćFiksacji
    {
      get { return (double)LiczbaFiksacji / 60.0; }
      set { throw new CyvinoException("Setter is not supported"); }
    }

    public double CałkowityCzasTrwaniaFiksacji
    {
      get { return całkowityCzasTrwaniaFiksacji; }
      set { całkowityCzasTrwaniaFiksacji = value; }
    }

    public double ŚredniCzasTrwaniaFiksacji
    {
      get { return (LiczbaFiksacji == 0 ? 0 : CałkowityCzasTrwaniaFiksacji / LiczbaFiksacji); }
      set { throw new CyvinoException("Setter is not supported"); }
    }

    public double MaksymalnyCzasTrwaniaFiksacji
    {
      get { return maksymalnyCzasTrwaniaFiksacji; }
      set { maksymalnyCzasTrwaniaFiksacji = value; }
    }

    public double MinimalnyCzasTrwaniaFiksacji
    {
      get { return minimalnyCzasTrwaniaFiksacji; }
      set { minimalnyCzasTrwaniaFiksacji = value; }
    }

    public double CałkowiteRozproszenieFiksacji
    {
      get { return całkowiteRozproszenieFiksacji; }
      set { całkowiteRozproszenieFiksacji = value; }
    }

    public double ŚrednieRozproszenieFiksacji
    {
      get { return (LiczbaFiksacji == 0 ? 0 : CałkowiteRozproszenieFiksacji / LiczbaFiksacji); }
      set { throw new CyvinoException("Setter is not supported"); }
    }

    public double MaksymalneRozproszenieFiksacji
    {
      get { return maksymalneRozproszenieFiksacji; }
      set { maksymalneRozproszenieFiksacji = value; }
    }

    public double MinimalneRozproszenieFiksacji
    {
      get { return minimalneRozproszenieFiksacji; }
      set { minimalneRozproszenieFiksacji = value; }
    }

    public int LiczbaSakkad
    {
      get { return liczbaSakkad; }
      set { liczbaSakkad = value; }
    }

    public double CzęstotliwośćSakkad
    {
      get { return (double)LiczbaSakkad / 60.0; }
      set { throw new CyvinoException("Setter is not supported"); }
    }

    public double CałkowityCzasTrwaniaSakkad
    {
      get { return całkowityCzasTrwaniaSakkad; }
      set { całkowityCzasTrwaniaSakkad = value; }
    }

    public double ŚredniCzasTrwaniaSakkad
    {
      get { return (LiczbaSakkad == 0 ? 0 : CałkowityCzasTrwaniaSakkad / LiczbaSakkad); }
      set { throw new CyvinoException("Setter is not supported"); }
    }

    public double MaksymalnyCzasTrwaniaSakkad
    {
      get { return maksymalnyCzasTrwaniaSakkad; }
      set { maksymalnyCzasTrwaniaSakkad = value; }
    }

    public double MinimalnyCzasTrwaniaSakkad
    {
      get { return minimalnyCzasTrwaniaSakkad; }
      set { minimalnyCzasTrwaniaSakkad = value; }
    }

    public double CałkowitaAmplitudaSakkad
    {
      get { return całkowitaAmplitudaSakkad; }
      set { całkowitaAmplitudaSakkad = value; }
    }

    public double ŚredniaAmplitudaSakkad
    {
      get { return (LiczbaSakkad == 0 ? 0 : CałkowitaAmplitudaSakkad / LiczbaSakkad); }
      set { throw new CyvinoException("Setter is not supported"); }
    }

    public double MaksymalnaAmplitudaSakkady
    {
      get { return maksymalnaAmplitudaSakkady; }
      set { maksymalnaAmplitudaSakkady = value; }
    }

    public double MinimalnaAmplitudaSakkady
    {
      get { return minimalnaAmplitudaSakkady; }
      set { minimalnaAmplitudaSakkady = value; }
    }

    public double CałkowitaPrędkośćSakkad
    {
      get { return całkowitaPrędkośćSakkad; }
      set { całkowitaPrędkośćSakkad = value; }
    }

    public double ŚredniaPrędkośćSakkad
    {
      get { return (LiczbaSakkad == 0 ? 0 : CałkowitaPrędkośćSakkad / LiczbaSakkad); }
      set { throw new CyvinoException("Setter is not supported"); }
    }

    public double MaksymalnaPrędkośćSakkady
    {
      get { return maksymalnaPrędkośćSakkady; }
      set { maksymalnaPrędkośćSakkady = value; }
    }

    public double MinimalnaPrędkośćSakkady
    {
      get { return minimalnaPrędkośćSakkady; }
      set { minimalnaPrędkośćSakkady = value; }
    }

    /// <summary>
    /// Uses the XmlIgnore latency total, so after deserialization the total is 0 and this is 0.
    /// </summary>
    public double ŚredniaLatencjaSakkad
    {
      get { return (LiczbaSakkad == 0 ? 0 : CałkowitaLatencjaSakkadyDlaWszystkichSakkad / LiczbaSakkad); }
      set { throw new CyvinoException("Setter is not supported"); }
    }

    /// <summary>
    /// Kept out of XML; it only holds working state during accumulation.
    /// </summary>
    [XmlIgnore]
    public double CzasKońcaPoprzedniejSakkady { get; set; }

    [XmlIgnore]
    public double CałkowitaLatencjaSakkadyDlaWszystkichSakkad { get; set; }
    #endregion
  }
}
