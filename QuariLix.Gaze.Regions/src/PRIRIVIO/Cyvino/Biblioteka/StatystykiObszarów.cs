/*
 * Gathers per-area eye-movement statistics and writes them out in three formats. Each Aktualizuj
 * call takes one classified eye state with its sample, finds or creates the record for its pair of
 * scene and area name, and adds the state's duration, dispersion or speed to that record's
 * fixation, saccade or blink counts, totals, maxima and minima. ZapisDoCSV, ZapisDoTXT and
 * ZapisDoXML read the same dictionary of records without changing it. They can therefore be called
 * in any order and more than once, and each reflects only the updates made before it. Each save
 * turns an exception raised while writing its file into a false result.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using QuariLix.Gaze.Regions;

namespace PRIRIVIO.Cyvino.Biblioteka
{
    /// <summary>
    /// Holds one StatystykaObszaru per scene and area pair, created on the first update for that
    /// pair and never removed by the code here.
    /// </summary>
    public class StatystykiObszarów
    {
        /// <summary>
        /// Keyed by the pair of scene name and area name; iteration order of Values sets the row
        /// order in the CSV and TXT files and the element order in the XML.
        /// </summary>
        private Dictionary<Tuple<string, string>, StatystykaObszaru> statystyki = new Dictionary<Tuple<string, string>, StatystykaObszaru>();

        /// <summary>
        /// Folds one eye state into the statistics of its scene and area. daneOka supplies
        /// sample-level values: the time since the start, the velocity, the interval since the
        /// previous sample and the speed. stanOka supplies the state's type, duration and
        /// wall-clock start and end. A record's identification fields come from the first call for
        /// its pair, so kodBadania passed on later calls is ignored.
        /// </summary>
        public void Aktualizuj(string kodBadania, string nazwaSceny, string nazwaObszaru, RejestryZdarzeń.ZmianaPozycjiOka daneOka, AnalizaPozycjiOka.StanOka stanOka)
        {
            // Tuple equality compares both strings by value, so the same scene and area names
            // always reach the same record, while the same area name in another scene gets a
            // separate record.
            var klucz = Tuple.Create(nazwaSceny, nazwaObszaru);
            StatystykaObszaru statystyka = null;
            if (statystyki.ContainsKey(klucz))
                statystyka = statystyki[klucz];
            else
            {
                var nowaStatystyka = new StatystykaObszaru();
                nowaStatystyka.KodBadania = kodBadania;
                nowaStatystyka.NazwaSceny = nazwaSceny;
                nowaStatystyka.NazwaObszaru = nazwaObszaru;
                // The impulse column repeats the area name and the topic starts empty; nothing in
                // this class changes either of them afterwards.
                nowaStatystyka.Impuls = nazwaObszaru;
                nowaStatystyka.Temat = "";
                statystyki.Add(klucz, nowaStatystyka);
                statystyka = nowaStatystyka;
                // Both ends start at the first sample's time since the start, and the last step of
                // this method then extends the end by every state's duration. Example: a first
                // call at 1000 ms with a 200 ms state gives a start of 1000 and an end of 1200.
                statystyka.CzasPoczątkowy = daneOka.CzasOdRozpoczeciaMilisekundy;
                statystyka.CzasKońcowy = statystyka.CzasPoczątkowy;
                // The latency of the area's first saccade runs from the start of its first state.
                statystyka.CzasKońcaPoprzedniejSakkady = stanOka.CzasRozpoczęcia.TimeOfDay.TotalMilliseconds;
            }
            if (statystyka == null) return;

            // State types outside the three cases change no counters, yet their durations still
            // extend the end time at the bottom of the method.
            switch (stanOka.TypStanu)
            {
                case AnalizaPozycjiOka.TypStanuOka.Fiksacja:
                    // The count is raised before the minimum check below, so on the first fixation
                    // the check sees 1 and seeds the minima; moving the increment after it would
                    // compare against whatever the field held before.
                    statystyka.LiczbaFiksacji += 1;

                    statystyka.CałkowityCzasTrwaniaFiksacji += stanOka.CzasTrwaniaMilisekundy;
                    statystyka.MaksymalnyCzasTrwaniaFiksacji = 
                        statystyka.MaksymalnyCzasTrwaniaFiksacji < stanOka.CzasTrwaniaMilisekundy ? stanOka.CzasTrwaniaMilisekundy : statystyka.MaksymalnyCzasTrwaniaFiksacji;
                    // The first fixation sets the minimum, and later ones can only lower it.
                    if (statystyka.LiczbaFiksacji > 1)
                        statystyka.MinimalnyCzasTrwaniaFiksacji =
                            statystyka.MinimalnyCzasTrwaniaFiksacji > stanOka.CzasTrwaniaMilisekundy ? stanOka.CzasTrwaniaMilisekundy : statystyka.MinimalnyCzasTrwaniaFiksacji;
                    else
                        statystyka.MinimalnyCzasTrwaniaFiksacji = stanOka.CzasTrwaniaMilisekundy;

                    // Dispersion is the city-block length of velocity times the interval since the
                    // previous sample. Example: a velocity of (0.3, -0.4) over 10 ms gives |3| +
                    // |-4| = 7, which is added to the total and compared with the maximum and
                    // minimum.
                    var rozproszenie = Math.Abs(daneOka.Prędkość.X * daneOka.CzasOdPoprzedniegoMilisekundy)
                        + Math.Abs(daneOka.Prędkość.Y * daneOka.CzasOdPoprzedniegoMilisekundy);
                    statystyka.CałkowiteRozproszenieFiksacji += rozproszenie;
                    statystyka.MaksymalneRozproszenieFiksacji =
                        statystyka.MaksymalneRozproszenieFiksacji < rozproszenie ? rozproszenie : statystyka.MaksymalneRozproszenieFiksacji;
                    if (statystyka.LiczbaFiksacji > 1)
                        statystyka.MinimalneRozproszenieFiksacji =
                            statystyka.MinimalneRozproszenieFiksacji > rozproszenie ? rozproszenie : statystyka.MinimalneRozproszenieFiksacji;
                    else
                        statystyka.MinimalneRozproszenieFiksacji = rozproszenie;

                    break;
                case AnalizaPozycjiOka.TypStanuOka.Sakada:
                    // The saccade branch keeps the fixation branch's order: the count goes up
                    // first, so the first saccade seeds the duration and speed minima instead of
                    // comparing against them.
                    statystyka.LiczbaSakkad += 1;
                    statystyka.CałkowityCzasTrwaniaSakkad += stanOka.CzasTrwaniaMilisekundy;
                    statystyka.MaksymalnyCzasTrwaniaSakkad =
                        statystyka.MaksymalnyCzasTrwaniaSakkad < stanOka.CzasTrwaniaMilisekundy ? stanOka.CzasTrwaniaMilisekundy : statystyka.MaksymalnyCzasTrwaniaSakkad;
                    if (statystyka.LiczbaSakkad > 1)
                        statystyka.MinimalnyCzasTrwaniaSakkad =
                            statystyka.MinimalnyCzasTrwaniaSakkad > stanOka.CzasTrwaniaMilisekundy ? stanOka.CzasTrwaniaMilisekundy : statystyka.MinimalnyCzasTrwaniaSakkad;
                    else
                        statystyka.MinimalnyCzasTrwaniaSakkad = stanOka.CzasTrwaniaMilisekundy;

                    // The speed is the sample's scalar Szybkość at this update, not a value taken
                    // over the whole saccade; the total is kept next to the saccade count.
                    statystyka.CałkowitaPrędkośćSakkad += daneOka.Szybkość;
                    statystyka.MaksymalnaPrędkośćSakkady =
                        statystyka.MaksymalnaPrędkośćSakkady < daneOka.Szybkość ? daneOka.Szybkość : statystyka.MaksymalnaPrędkośćSakkady;
                    if (statystyka.LiczbaSakkad > 1)
                        statystyka.MinimalnaPrędkośćSakkady =
                            statystyka.MinimalnaPrędkośćSakkady > daneOka.Szybkość ? daneOka.Szybkość : statystyka.MinimalnaPrędkośćSakkady;
                    else
                        statystyka.MinimalnaPrędkośćSakkady = daneOka.Szybkość;

                    // Times of day in milliseconds: the latency runs from the end of the previous
                    // saccade in the area, or from the area's first state, to this saccade's start.
                    statystyka.CałkowitaLatencjaSakkadyDlaWszystkichSakkad +=
                        stanOka.CzasRozpoczęcia.TimeOfDay.TotalMilliseconds - statystyka.CzasKońcaPoprzedniejSakkady;
                    // Storing this saccade's end makes the next latency measure only the gap
                    // between the two saccades. Example: the first state starts at 36,000,000 ms
                    // of the day and a saccade runs from 36,000,300 to 36,000,340, then the next
                    // one starts at 36,000,800; the latencies added are 300 and 460.
                    statystyka.CzasKońcaPoprzedniejSakkady = stanOka.CzasZakończenia.TimeOfDay.TotalMilliseconds;
                    
                    break;
                case AnalizaPozycjiOka.TypStanuOka.Mrugnięcie:
                    // Blinks keep only count and duration figures; the velocity, dispersion and
                    // latency fields are left untouched.
                    statystyka.LiczbaMrugnięć += 1;
                    statystyka.CałkowityCzasTrwaniaMrugnięć += stanOka.CzasTrwaniaMilisekundy;
                    statystyka.MaksymalnyCzasMrugnięcia =
                        statystyka.MaksymalnyCzasMrugnięcia < stanOka.CzasTrwaniaMilisekundy ? stanOka.CzasTrwaniaMilisekundy : statystyka.MaksymalnyCzasMrugnięcia;
                    if (statystyka.LiczbaMrugnięć > 1)
                        statystyka.MinimalnyCzasMrugnięcia =
                            statystyka.MinimalnyCzasMrugnięcia > stanOka.CzasTrwaniaMilisekundy ? stanOka.CzasTrwaniaMilisekundy : statystyka.MinimalnyCzasMrugnięcia;
                    else
                        statystyka.MinimalnyCzasMrugnięcia = stanOka.CzasTrwaniaMilisekundy;
                    break;
            }
            // Runs for every state type, so the end time is the start plus the sum of all state
            // durations seen for the area, not the time of the latest sample.
            statystyka.CzasKońcowy += stanOka.CzasTrwaniaMilisekundy;
        }

        /// <summary>
        /// Writes a header row plus one row per record, with fields separated by semicolons and
        /// numbers in the current culture's default format. Returns true on success; any exception
        /// while writing the file yields false and the cause is not reported.
        /// </summary>
        public bool ZapisDoCSV(string ścieżkaPliku)
        {
            var arkusz = new List<string[]>();
            // Headers and values are matched only by position. A column that is added, removed or
            // moved must change the same way here, in the row built below, and in ZapisDoTXT, or
            // the two layouts drift apart.
            arkusz.Add(new string[] {
                "NazwaSceny",
                "NazwaObszaru",
                "Test",
                "Temat",
                "Impuls",
                "Czas początkowy",
                "Czas końcowy",

                "Liczba mrugnięć",
                "Częstotliwość mrugnięć",
                "Całkowity czas trwania mrugnięć",
                "Średni czas trwania mrugnięć",
                "Maksymalny czas mrugnięcia",
                "Minimalny czas mrugnięcia",
                
                "Liczba fiksacji",
                "Częstotliwość fiksacji",
                "Całkowity czas trwania fiksacji",
                "Średni czas trwania fiksacji",
                "Maksymalny czas trwania fiksacji",
                "Minimalny czas trwania fiksacji",
                
                "Całkowite rozproszenie fiksacji",
                "Średnie rozproszenie fiksacji",
                "Maksymalne rozproszenie fiksacji",
                "Minimalne rozproszenie fiksacji",
                
                "Liczba sakkad",
                "Częstotliwość sakkad",
                "Całkowity czas trwania sakkad",
                "Średni czas trwania sakkad",
                "Maksymalny czas trwania sakkad",
                "Minimalny czas trwania sakkad",
                
                "Całkowita amplituda sakkad",
                "Średnia amplituda sakkad",
                "Maksymalna amplituda sakkady",
                "Minimalna amplituda sakkady",

                "Całkowita prędkość sakkad",
                "Średnia prędkość sakkad",
                "Maksymalna prędkość sakkady",
                "Minimalna prędkość sakkady",

                "Średnia latenacja sakkad",
            });
            foreach (var statystyka in statystyki.Values)
                arkusz.Add(new string[] { 
                    statystyka.NazwaSceny.ToString(),
                    statystyka.NazwaObszaru,
                    statystyka.KodBadania,
                    statystyka.Temat,
                    statystyka.Impuls,
                    statystyka.CzasPoczątkowy.ToString(), 
                    statystyka.CzasKońcowy.ToString(),

                    statystyka.LiczbaMrugnięć.ToString(),
                    statystyka.CzęstotliwośćMrugnięć.ToString(),
                    statystyka.CałkowityCzasTrwaniaMrugnięć.ToString(),
                    statystyka.ŚredniCzasTrwaniaMrugnięć.ToString(),
                    statystyka.MaksymalnyCzasMrugnięcia.ToString(),
                    statystyka.MinimalnyCzasMrugnięcia.ToString(),
                    
                    statystyka.LiczbaFiksacji.ToString(),
                    statystyka.CzęstotliwośćFiksacji.ToString(), 
                    statystyka.CałkowityCzasTrwaniaFiksacji.ToString(),
                    statystyka.ŚredniCzasTrwaniaFiksacji.ToString(),
                    statystyka.MaksymalnyCzasTrwaniaFiksacji.ToString(),
                    statystyka.MinimalnyCzasTrwaniaFiksacji.ToString(), 
                
                    statystyka.CałkowiteRozproszenieFiksacji.ToString(),
                    statystyka.ŚrednieRozproszenieFiksacji.ToString(),
                    statystyka.MaksymalneRozproszenieFiksacji.ToString(),
                    statystyka.MinimalneRozproszenieFiksacji.ToString(), 
                    
                    statystyka.LiczbaSakkad.ToString(),
                    statystyka.CzęstotliwośćSakkad.ToString(),
                    statystyka.CałkowityCzasTrwaniaSakkad.ToString(),
                    statystyka.ŚredniCzasTrwaniaSakkad.ToString(),
                    statystyka.MaksymalnyCzasTrwaniaSakkad.ToString(),
                    statystyka.MinimalnyCzasTrwaniaSakkad.ToString(),
                    
                    statystyka.CałkowitaAmplitudaSakkad.ToString(),
                    statystyka.ŚredniaAmplitudaSakkad.ToString(),
                    statystyka.MaksymalnaAmplitudaSakkady.ToString(),
                    statystyka.MinimalnaAmplitudaSakkady.ToString(), 
                    
                    statystyka.CałkowitaPrędkośćSakkad.ToString(),
                    statystyka.ŚredniaPrędkośćSakkad.ToString(),
                    statystyka.MaksymalnaPrędkośćSakkady.ToString(),
                    statystyka.MinimalnaPrędkośćSakkady.ToString(),

                    statystyka.ŚredniaLatencjaSakkad.ToString(),
                });
            var arkuszZOddaloneWiersze = new List<string[]>();
            for (int i = 0; i < arkusz[0].Length; i++)
            {
                var wiersz = new List<string>();
                for (int j = 0; j < arkusz.Count; j++)
                    wiersz.Add(arkusz[j][i]);
                arkuszZOddaloneWiersze.Add(wiersz.ToArray());
            }
            // Joining with semicolons keeps decimal commas, from a culture that writes them,
            // inside their own field.
            var CSVStringArray = new List<string>();
            foreach (var wierszArkuszaNaStringi in arkusz)
                CSVStringArray.Add(string.Join(";", wierszArkuszaNaStringi));

            try
            {
                // Encoding.UTF8 writes a byte-order mark, and any existing file at the path is
                // overwritten.
                File.WriteAllLines(ścieżkaPliku, CSVStringArray.ToArray(), Encoding.UTF8);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Serializes all records as an XML array of StatystykaObszaru in dictionary order. Returns
        /// true when the file is written and false when opening or writing it throws.
        /// </summary>
        public bool ZapisDoXML(string ścieżkaPliku)
        {
            // The serializer is built before the try, so a failure to build it for the record type
            // reaches the caller instead of becoming false.
            var serializer = new XmlSerializer(typeof(StatystykaObszaru[]));
            try
            {
                // The using block disposes the writer, which flushes and closes the file before
                // true is returned; StreamWriter's default UTF-8 writes no byte-order mark, unlike
                // the CSV and TXT writers.
                using (StreamWriter stream = new StreamWriter(ścieżkaPliku))
                    serializer.Serialize(stream, statystyki.Values.ToArray());
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// "F2" gives exactly two decimals in the current culture, so 1250 becomes 1250.00, or
        /// 1250,00 where the decimal separator is a comma.
        /// </summary>
        private string doubleToString(double wartość)
        {
            return wartość.ToString("F2");
        }
        
        /// <summary>
        /// Writes the same columns as ZapisDoCSV, but with units in the headers, two-decimal
        /// numbers through doubleToString and two tabs between fields.
        /// </summary>
        public bool ZapisDoTXT(string ścieżkaPliku)
        {
            var arkusz = new List<string[]>();
            arkusz.Add(new string[] {
                "NazwaSceny",
                "NazwaObszaru",
                "Test",
                "Temat",
                "Impuls",
                "Czas początkowy [ms]",
                "Czas końcowy [ms]",

                "Liczba mrugnięć [count]",
                "Częstotliwość mrugnięć [count/s]",
                "Całkowity czas trwania mrugnięć [ms]",
                "Średni czas trwania mrugnięć [ms]",
                "Maksymalny czas mrugnięcia [ms]",
                "Minimalny czas mrugnięcia [ms]",
                
                "Liczba fiksacji [count]",
                "Częstotliwość fiksacji [count/s]",
                "Całkowity czas trwania fiksacji [ms]",
                "Średni czas trwania fiksacji [ms]",
                "Maksymalny czas trwania fiksacji [ms]",
                "Minimalny czas trwania fiksacji [ms]",
                
                "Całkowite rozproszenie fiksacji [px]",
                "Średnie rozproszenie fiksacji [px]",
                "Maksymalne rozproszenie fiksacji [px]",
                "Minimalne rozproszenie fiksacji [px]",
                
                "Liczba sakkad [count]",
                "Częstotliwość sakkad [count/s]",
                "Całkowity czas trwania sakkad [ms]",
                "Średni czas trwania sakkad [ms]",
                "Maksymalny czas trwania sakkad [ms]",
                "Minimalny czas trwania sakkad [ms]",
                
                "Całkowita amplituda sakkad [°]",
                "Średnia amplituda sakkad [°]",
                "Maksymalna amplituda sakkady [°]",
                "Minimalna amplituda sakkady [°]",

                "Całkowita prędkość sakkad [°/s]",
                "Średnia prędkość sakkad [°/s]",
                "Maksymalna prędkość sakkady [°/s]",
                "Minimalna prędkość sakkady [°/s]",

                "Średnia latenacja sakkad [ms]",
            });
            // Counts use plain ToString and so carry no decimals, while every other numeric field
            // goes through doubleToString.
            foreach (var statystyka in statystyki.Values)
                arkusz.Add(new string[] { 
                    statystyka.NazwaSceny,
                    statystyka.NazwaObszaru,
                    statystyka.KodBadania,
                    statystyka.Temat,
                    statystyka.Impuls,
                    doubleToString(statystyka.CzasPoczątkowy), 
                    doubleToString(statystyka.CzasKońcowy),

                    statystyka.LiczbaMrugnięć.ToString(),
                    doubleToString(statystyka.CzęstotliwośćMrugnięć),
                    doubleToString(statystyka.CałkowityCzasTrwaniaMrugnięć),
                    doubleToString(statystyka.ŚredniCzasTrwaniaMrugnięć),
                    doubleToString(statystyka.MaksymalnyCzasMrugnięcia),
                    doubleToString(statystyka.MinimalnyCzasMrugnięcia),
                   
                    statystyka.LiczbaFiksacji.ToString(),
                    doubleToString(statystyka.CzęstotliwośćFiksacji), 
                    doubleToString(statystyka.CałkowityCzasTrwaniaFiksacji),
                    doubleToString(statystyka.ŚredniCzasTrwaniaFiksacji),
                    doubleToString(statystyka.MaksymalnyCzasTrwaniaFiksacji),
                    doubleToString(statystyka.MinimalnyCzasTrwaniaFiksacji), 
                
                    doubleToString(statystyka.CałkowiteRozproszenieFiksacji),
                    doubleToString(statystyka.ŚrednieRozproszenieFiksacji),
                    doubleToString(statystyka.MaksymalneRozproszenieFiksacji),
                    doubleToString(statystyka.MinimalneRozproszenieFiksacji), 
                    
                    statystyka.LiczbaSakkad.ToString(),
                    doubleToString(statystyka.CzęstotliwośćSakkad),
                    doubleToString(statystyka.CałkowityCzasTrwaniaSakkad),
                    doubleToString(statystyka.ŚredniCzasTrwaniaSakkad),
                    doubleToString(statystyka.MaksymalnyCzasTrwaniaSakkad),
                    doubleToString(statystyka.MinimalnyCzasTrwaniaSakkad),
                    
                    doubleToString(statystyka.CałkowitaAmplitudaSakkad),
                    doubleToString(statystyka.ŚredniaAmplitudaSakkad),
                    doubleToString(statystyka.MaksymalnaAmplitudaSakkady),
                    doubleToString(statystyka.MinimalnaAmplitudaSakkady), 
                    
                    doubleToString(statystyka.CałkowitaPrędkośćSakkad),
                    doubleToString(statystyka.ŚredniaPrędkośćSakkad),
                    doubleToString(statystyka.MaksymalnaPrędkośćSakkady),
                    doubleToString(statystyka.MinimalnaPrędkośćSakkady),

                    doubleToString(statystyka.ŚredniaLatencjaSakkad),
                });

            // Fields are not padded to a width, so values of different lengths line up in columns
            // only as far as tab stops allow.
            var TXTStringArray = new List<string>();
            foreach (var wierszArkuszaNaStringi in arkusz)
                TXTStringArray.Add(string.Join("\t\t", wierszArkuszaNaStringi));

            // The file is overwritten and encoded the same way as by ZapisDoCSV, and any exception
            // again becomes false.
            try
            {
                File.WriteAllLines(ścieżkaPliku, TXTStringArray.ToArray(), Encoding.UTF8);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
