/*
 * Uses reflection to map a settings object's public writable fields to name=value lines and back.
 * Save walks the fields recursively and flattens nested objects into dotted names. Load parses the
 * file into a dictionary, then walks the same fields and queues one setter per named value. The
 * setters run only after every value has parsed, so a failure leaves the object untouched. The
 * registered converters decide which types count as simple. Register the same converters before
 * Save and Load, or their fields are recursed into or skipped.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace QuariLix.Settings
{
    /// <summary>
    /// Keeps the public fields of a settings object in a text file, one "name=value" line a field.
    /// Fields of other settings classes are kept under "name.field"; strings, numbers, booleans and
    /// enums are written as text, and other types through the converter registered for them.
    /// Read-only fields and fields of a type without a converter are left out.
    /// </summary>
    public class SettingsStore
    {
        private const char nameValueSeparator = '=';
        private static readonly IFormatProvider formatProvider = CultureInfo.InvariantCulture;
        private readonly Dictionary<Type, ISettingsValueConverter> converters = new Dictionary<Type, ISettingsValueConverter>();

        public void RegisterConverter(ISettingsValueConverter converter)
        {
            // A second converter for the same type replaces the first. A converter for a class
            // type makes that class simple rather than nested.
            converters[converter.ValueType] = converter;
        }

        public void Save(object settings, string filePath)
        {
            List<string> lines = new List<string>();
            // The empty prefix gives top-level names. Null fields give no line at all.
            foreach (KeyValuePair<string, object> field in fieldValues(settings, ""))
                lines.Add(field.Key + nameValueSeparator + field.Value);
            // GetFullPath lets a bare file name still yield a folder to create. CreateDirectory
            // does nothing when the folder exists.
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(filePath)));
            // Overwrites the whole file, so a field that was null at Save is gone from it.
            File.WriteAllLines(filePath, lines);
        }

        /// <summary>
        /// Sets the fields the file names; fields it leaves out keep their values. A missing or
        /// unreadable file, or a value that can't be read, changes nothing and gives false.
        /// </summary>
        public bool Load(object settings, string filePath)
        {
            // Setters are queued rather than applied, so a bad value found late cannot leave
            // earlier fields changed.
            List<Action> assignments = new List<Action>();
            try
            {
                Dictionary<string, string> values = new Dictionary<string, string>();
                foreach (string line in File.ReadAllLines(filePath))
                {
                    // Only the first '=' splits, so values may contain '='; e.g. "a=b=c" gives
                    // name "a" and value "b=c".
                    int separatorIndex = line.IndexOf(nameValueSeparator);
                    // Lines without '=' or with an empty name are ignored. A repeated name keeps
                    // its last value.
                    if (separatorIndex > 0)
                        values[line.Substring(0, separatorIndex)] = line.Substring(separatorIndex + 1);
                }
                collectAssignments(settings, "", values, assignments);
            }
            catch (Exception)
            {
                // Catches read errors and parse errors alike, including those from converters and
                // Enum.Parse.
                return false;
            }
            foreach (Action assignment in assignments)
                assignment();
            return true;
        }

        private static IEnumerable<FieldInfo> storedFields(object settings)
        {
            // Properties and readonly fields are never stored.
            foreach (FieldInfo field in settings.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                if (!field.IsInitOnly)
                    yield return field;
        }

        private bool isSimple(Type type)
        {
            // IsPrimitive covers int, double, bool and char but not decimal or DateTime; those
            // need a converter. Without one, a struct such as DateTime is neither simple nor
            // nested and is skipped.
            return type == typeof(string) || type.IsPrimitive || type.IsEnum || converters.ContainsKey(type);
        }

        private bool isNested(Type type)
        {
            // A non-simple class field is recursed into, e.g. a field Window holding X gives
            // "Window.X". Arrays are excluded.
            return type.IsClass && !type.IsArray && !isSimple(type);
        }

        private IEnumerable<KeyValuePair<string, object>> fieldValues(object settings, string prefix)
        {
            foreach (FieldInfo field in storedFields(settings))
            {
                object value = field.GetValue(settings);
                // A null nested object is skipped too, so none of its fields are written.
                if (value == null)
                    continue;
                if (isNested(field.FieldType))
                {
                    foreach (KeyValuePair<string, object> nested in fieldValues(value, prefix + field.Name + "."))
                        yield return nested;
                }
                else if (isSimple(field.FieldType))
                    yield return new KeyValuePair<string, object>(prefix + field.Name, toString(field.FieldType, value));
            }
        }

        private void collectAssignments(object settings, string prefix, Dictionary<string, string> values, List<Action> assignments)
        {
            foreach (FieldInfo field in storedFields(settings))
            {
                string name = prefix + field.Name;
                if (isNested(field.FieldType))
                {
                    object nested = field.GetValue(settings);
                    // A null nested object is not created on Load, so its lines in the file are
                    // ignored.
                    if (nested != null)
                        collectAssignments(nested, name + ".", values, assignments);
                }
                else if (isSimple(field.FieldType) && values.ContainsKey(name))
                {
                    // Parsing happens here, inside Load's try, so bad text aborts the whole load.
                    object value = fromString(field.FieldType, values[name]);
                    FieldInfo target = field;
                    // The closure keeps this level's object, so nested fields are set on the
                    // existing nested instance.
                    assignments.Add(() => target.SetValue(settings, value));
                }
            }
        }

        private string toString(Type type, object value)
        {
            if (converters.ContainsKey(type))
                return converters[type].ConvertValueToString(value);
            // "R" writes a double that parses back to the same value, e.g. 0.1 as "0.1".
            if (value is double)
                return ((double)value).ToString("R", formatProvider);
            return Convert.ToString(value, formatProvider);
        }

        private object fromString(Type type, string text)
        {
            if (converters.ContainsKey(type))
                return converters[type].ConvertValueFromString(text);
            // Accepts the names that Convert.ToString writes for enums.
            if (type.IsEnum)
                return Enum.Parse(type, text);
            // The invariant culture matches toString, e.g. "1.5" reads as 1.5 and "True" as a
            // bool.
            return Convert.ChangeType(text, type, formatProvider);
        }
    }
}
