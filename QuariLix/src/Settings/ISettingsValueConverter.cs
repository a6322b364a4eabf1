using System;

namespace QuariLix.Settings
{
    /// <summary>
    /// Turns values of one type into the text a settings file keeps, and back.
    /// </summary>
    public interface ISettingsValueConverter
    {
        Type ValueType { get; }
        string ConvertValueToString(object value);
        object ConvertValueFromString(string s);
    }
}
