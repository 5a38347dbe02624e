/*
 * Reads the text of the first DescriptionAttribute on an enum member and returns null when the
 * member has none; MainWindow uses it to turn UiState values into visual state names.
 */
using System;
using System.ComponentModel;
using System.Reflection;

namespace ObsaDex.Uploader.Configurator
{
    public static class EnumAttributes
    {
        public static string GetDescription(Enum value)
        {
            var fi = value.GetType().GetField(value.ToString());
            var attributes = (DescriptionAttribute[])fi.GetCustomAttributes(typeof(DescriptionAttribute), false);

            if (attributes != null && attributes.Length > 0)
                return attributes[0].Description;
            return null;
        }
    }
}
