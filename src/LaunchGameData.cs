/*
 * Holds launch parameters read from a URL query string. The Uri constructor matches each public
 * property name to a query key, ignoring case, and converts the value with that property's
 * TypeConverter under the invariant culture. Values that fail to convert are skipped, so the
 * defaults stay, for example Sound remains true. GetAllPropertiesStrings lists every property as
 * "name = value".
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Web;

public class LaunchGameData : EventArgs
{
    public string Token { get; set; }
    public string GameCode { get; set; }
    public string CurrencyCode { get; set; }
    public bool Sound { get; private set; } = true;
    public string Lang { get; set; }
    public string RgsUrl { get; set; }
    public string HomeUrl { get; private set; }
    public string CashierUrl { get; private set; }
    public bool Disablefullscreen { get; private set; }
    public string ExtraData { get; private set; }

    //Extension parameters
    public string Integration { get; private set; }
    public string DisableRotation { get; private set; }

    //RG SE Parameters
    public string OperatorLauchUrl { get; private set; }
    public short? Platform { get; private set; }
    public int? LoggedInTime { get; private set; }
    public string RegulationSelfTest { get; private set; }
    public string RegulationLimits { get; private set; }
    public string RegulationSelfExclusion { get; private set; }
    public regulationType? RegulationType { get; private set; }
    public string RegulationUrl { get; private set; }
    public bool HideSwedishLimitButtons { get; private set; }

    //Testing
    public string CheatCode { get; set; }

    public LaunchGameData(Uri launchGameUri)
    {
        GetFromQueryString(launchGameUri);
    }

    public LaunchGameData()
    {

    }

    void GetFromQueryString(Uri uri)
    {
        // ParseQueryString URL-decodes the keys and values of the query part.
        NameValueCollection queryDictionary = HttpUtility.ParseQueryString(uri.Query);

        PropertyInfo[] properties = typeof(LaunchGameData).GetProperties();

        foreach (PropertyInfo property in properties)
        {
            // The first key that matches ignoring case wins, so "token=abc" sets Token to "abc".
            // Nullable properties convert their underlying type, so "platform=3" gives Platform 3.
            string key = queryDictionary.AllKeys.FirstOrDefault(queryStringKey =>
                queryStringKey.Equals(property.Name, StringComparison.OrdinalIgnoreCase));
            
            if (key != null)
            {
                string queryValue = queryDictionary.Get(key);

                object value = null;
                
                try
                {
                    // A value the converter rejects, such as "sound=maybe" for a bool, throws here
                    // and is swallowed, leaving the property unchanged.
                    value = Parse(property.PropertyType, queryValue);
                }
                catch
                {
                }
                
                // A null conversion result also leaves the property unchanged.
                if (value != null)
                {
                    property.SetValue(this, value);
                }

            }
        }
    }

    object Parse(Type dataType, string ValueToConvert)
    {
        TypeConverter converter = TypeDescriptor.GetConverter(dataType);
        return converter.ConvertFromString(null, CultureInfo.InvariantCulture, ValueToConvert);
    }

    /// <summary>
    /// The array is sized by the descriptor count, so each property fills one slot. A null value is
    /// printed as Null and an empty string as a pair of quotes, for example "Lang = en".
    /// </summary>
    public string[] GetAllPropertiesStrings()
    {
        string[] toReturn = new string[TypeDescriptor.GetProperties(this).Count];

        int i = 0;
        foreach (PropertyDescriptor descriptor in TypeDescriptor.GetProperties(this))
        {
            string name = descriptor.Name;
            object value = descriptor.GetValue(this);

            if (value == null)
            {
                value = "Null";
            }

            if (value.ToString() == "")
            {
                value = "\"\"";
            }
            toReturn[i] = $"{name} = {value}";
            i++;
        }

        return toReturn;
    }
}
