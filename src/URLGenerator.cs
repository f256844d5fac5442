/*
 * Builds HTTPS request URLs of the form host/Client/endpoint from a configured base URL. Endpoint
 * names start with defaults and can be overridden one at a time. Leading slashes are stripped from
 * the names, so joining them with the base's trailing slash gives a single separator.
 */
using System;
using UnityEngine;

public class URLGenerator
{
    const string BASE_ENDPOINT = "/Client/";

    #region Properties
    public string RgsUrl { get; private set; }
    public string LoadGameEndpoint { get; private set; }
    public string GetBalanceEndpoint { get; private set; } = "GetBalance";
    public string NotifyEndpoint { get; private set; } = "Notify";
    public string ActionEndpoint { get; private set; } = "Action";
    public string EndEndpoint { get; private set; } = "EndGame";
    #endregion

    public URLGenerator(string rgsUrl, string loadGameEndpoint = "LoadGame")
    {
        // The trailing slash is removed here; GenerateBaseRequestUrl reads the host and port from
        // this value.
        RgsUrl = rgsUrl.TrimEnd('/');
        LoadGameEndpoint = loadGameEndpoint.TrimStart('/');
    }

    public void UpdateEndpoints(
        string loadGameEndpoint = null,
        string getBalanceEndpoint = null,
        string notifyEndpoint = null,
        string actionEndpoint = null,
        string endEndpoint = null)
    {
        // A null or empty argument keeps the current value, so a caller can change a single
        // endpoint.
        if (!string.IsNullOrEmpty(loadGameEndpoint))
            LoadGameEndpoint = loadGameEndpoint.TrimStart('/');

        if (!string.IsNullOrEmpty(getBalanceEndpoint))
            GetBalanceEndpoint = getBalanceEndpoint.TrimStart('/');

        if (!string.IsNullOrEmpty(notifyEndpoint))
            NotifyEndpoint = notifyEndpoint.TrimStart('/');

        if (!string.IsNullOrEmpty(actionEndpoint))
            ActionEndpoint = actionEndpoint.TrimStart('/');

        if (!string.IsNullOrEmpty(endEndpoint))
            EndEndpoint = endEndpoint.TrimStart('/');
    }

    string GenerateBaseRequestUrl()
    {
        string[] hostElements = RgsUrl.Replace("https://", "").Split(':');
        string host = hostElements[0];

        int port = (hostElements.Length > 1 && int.TryParse(hostElements[1], out int _port)) ? _port : -1;
        

        UriBuilder builder = new UriBuilder
        {
            Scheme = "https",
            Host = host,
            Path = BASE_ENDPOINT.Trim('/')
        };

        if(port != -1)
        {
            builder.Port = port;
        }

        return builder.Uri.ToString().TrimEnd('/') + "/";
    }

    public string GetLoadGameUrl()
    {
        return GenerateBaseRequestUrl() + LoadGameEndpoint;
    }

    public string GetBalanceUrl()
    {
        return GenerateBaseRequestUrl() + GetBalanceEndpoint;
    }

    public string GetNotifyUrl()
    {
        return GenerateBaseRequestUrl() + NotifyEndpoint;
    }

    public string GetActionUrl()
    {
        return GenerateBaseRequestUrl() + ActionEndpoint;
    }

    public string GetEndUrl()
    {
        return GenerateBaseRequestUrl() + EndEndpoint;
    }
}
