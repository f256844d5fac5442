using BaseCode;
using Game_Engine;
using Newtonsoft.Json;
using System;
using UnityEngine;

public class GameSessionData : MonoBehaviour
{
    #region Constants
    public const string GAMECODE = "NineSquarePoker";
    #endregion
    #region Privates
    /// <summary>
    /// Defaults are created up front so getters never return null before a server response arrives.
    /// </summary>
    private LaunchGameData launchGameData = new LaunchGameData();
    private BaseResponse getBalanceData = new BaseResponse();
    private LoadGameResponse loadGameData = new LoadGameResponse();
    #endregion
    #region Properties
    // Our initial game load state
    public EngineStateData LastEngineState { get; private set; } = null;

    // Additional extra data from the engine
    public ReturnedExtraData EngineExtraData { get; private set; } = null;

    // the previous ticket as returned by the rgs
    public NineSquarePokerTicket LastRGSTicket { get; private set; } = null;

    // the previous message as returned by the rgs
    public StatusDataObject LastStatusObject { get; private set; } = null;

    public LaunchGameData LaunchGameData { get => this.launchGameData; private set => this.launchGameData = value; }
    public BaseResponse GetBalanceData { get => this.getBalanceData; private set => this.getBalanceData = value; }
    public LoadGameResponse LoadGameData { get => this.loadGameData; private set => this.loadGameData = value; }
    #endregion
    #region Sets and Gets
    // Sets the last statusDataObject as returned by the rgs

    public void SetLastRGSStatus(StatusDataObject statusObjectResponse)
    {
        this.LastStatusObject = statusObjectResponse;
    }

    // Sets the last ticket as returned by the rgs
    public void SetLastRGSTicket(NineSquarePokerTicket rgsTicketResponse)
    {
        this.LastRGSTicket = rgsTicketResponse;
    }

    // Handles the additional extra data the engine might have sent with its last play round. For instance, some bonus games might send multipliers or other information as additional data through this call.  

    public void SetEngineExtraData(string engineExtraDataResponse)
    {
        this.EngineExtraData = JsonConvert.DeserializeObject<ReturnedExtraData>(engineExtraDataResponse);
    }

    // Sets the last state the engine was in //   

    public void SetLastEngineState(string engineStateResponse)
    {
        this.LastEngineState = JsonConvert.DeserializeObject<EngineStateData>(engineStateResponse);
    }

    /// <summary>
    /// Assigning the response from the server to the session data
    /// </summary>
    /// <param name="getBalanceResponse"></param>
    public void SetGetBalanceData(string getBalanceResponse)
    {
        this.GetBalanceData = JsonConvert.DeserializeObject<BaseResponse>(getBalanceResponse);
    }

    public void SetGetBalanceData(BaseResponse getBalanceResponse)
    {
        this.GetBalanceData = getBalanceResponse;
    }

    /// <summary>
    /// Assigning the response from the server to the session data
    /// </summary>
    /// <param name="loadGameResponse"></param>
    public void SetLoadGameData(string loadGameResponse)
    {
        this.LoadGameData = JsonConvert.DeserializeObject<LoadGameResponse>(loadGameResponse);
    }
    #endregion
    #region Object Creation
    public void InitializeLaunchGameDataFromAbsouluteUrl()
    {
        try
        {
            // A missing or malformed URL, as in the editor, is ignored; the defaults below fill
            // any empty value.
            this.LaunchGameData = new LaunchGameData(new Uri(Application.absoluteURL));
        }
        catch { }

        if (string.IsNullOrEmpty(this.LaunchGameData.Token))
            this.LaunchGameData.Token = $"DEMO_PPT_{Guid.NewGuid()}";
        if (string.IsNullOrEmpty(this.LaunchGameData.GameCode))
            this.LaunchGameData.GameCode = GAMECODE;
        if (string.IsNullOrEmpty(this.LaunchGameData.Lang))
            this.LaunchGameData.Lang = "en";
        if (string.IsNullOrEmpty(this.LaunchGameData.RgsUrl))
            this.LaunchGameData.RgsUrl = "https://games.example:44305";
    }
    #endregion
}
