/*
 * Handles the game's HTTP traffic with the RGS server, from launch and load through bets, balance
 * polling and round end. The loading screen's initialize event starts StartRequests, which sends
 * LoadGame and then points the URLGenerator at the action, balance, notify and end endpoints. Once
 * the game scene loads, handlers are attached to bet, buy-in and round-end events from objects in
 * that scene. Both bet paths wrap client data in nested JSON, and their responses pass through
 * ParsePlaceBetResponseAndLaunchGotBalance, which writes the shared GameSessionData and raises
 * OnGotBalance. Coroutine requests go through CreatePostRequest and ExecuteRequest, while the
 * async methods use SendRequestAsync.
 */
using System;
using System.Collections;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using BaseCode;
using Game_Engine;
using JetBrains.Annotations;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;

public class ConnectionManager : Singleton<ConnectionManager>
{
    public const string EXTRA_PARAMETERS = "/rensario?mode=fun&currency=USD&lang=EN";

    /// <summary>
    /// Timeout in seconds applied to every UnityWebRequest built by CreatePostRequest.
    /// </summary>
    private const int REQUEST_TIMEOUT = 20;

    /// <summary>
    /// Found in the scene on Awake and read or written by every request path: it holds launch and
    /// load data, the last engine state, the ticket and the status.
    /// </summary>
    private GameSessionData gameSessionData;
    public GameSessionData GetGameSessionDataForNonMonobehavipir => gameSessionData;

    private BetManager betManager;
    private StateController stateController;
    private LoadingScreen loadingScreen;

    /// <summary>
    /// HTTP status of the LoadGame response, or -1 when loading failed or has not run yet;
    /// StartRequests stops right after loading when it is -1.
    /// </summary>
    public decimal LoadGameResponseHttpCode = -1;

    public bool GameLaunched { get; private set; }
    public bool GameLoaded { get; private set; }

    private URLGenerator urlGenerator;
    /// <summary>
    /// Starts at -1, so a first bet response with any other CurrentRound counts as a new round in
    /// BetPostRequest.
    /// </summary>
    private int currentBettingRound = -1;

    public event EventHandler<decimal?> OnGotBalance;
    public event EventHandler<LaunchGameData> OnLaunchGame;
    public event EventHandler<LoadGameResponse> OnLoadGame;
    /// <summary>
    /// Carries the betting round a response moved to, InRound when the round did not change, or
    /// LoadGameLastGameOutCome for a resumed outcome.
    /// </summary>
    public event EventHandler<BettingRounds> OnReceivedRGSResponse;

    /// <summary>
    /// Load-game values take precedence; the launch data URL is used only when the load value is
    /// null.
    /// </summary>
    public string HomeUrl => gameSessionData.LoadGameData.HomeUrl ?? gameSessionData.LaunchGameData.HomeUrl;
    public string CashierUrl => gameSessionData.LoadGameData.CashierUrl ?? gameSessionData.LaunchGameData.CashierUrl;

    #region Unity Lifecycle

    /// <summary>
    /// Both lookups include inactive objects; the loading screen must be found here, or the
    /// subscription below throws, while the game scene objects are looked up later in
    /// OnGameSceneIsLoaded.
    /// </summary>
    void Awake() {
        loadingScreen = FindFirstObjectByType<LoadingScreen>(FindObjectsInactive.Include);
        gameSessionData = FindFirstObjectByType<GameSessionData>(FindObjectsInactive.Include);

        // register events
        loadingScreen.OnInitializeGameFromRGS += OnInitializeGameFromRGS;
        SceneManager.sceneLoaded += OnGameSceneIsLoaded;
    }

    /// <summary>
    /// The loading screen may already be destroyed, hence the null check; the unfinished-game
    /// handler is detached through LastGameOutcomeManager's own helper.
    /// </summary>
    void OnDisable() {
        // unregister events
        if (loadingScreen != null) {
            loadingScreen.OnInitializeGameFromRGS -= OnInitializeGameFromRGS;
        }


        SceneManager.sceneLoaded -= OnGameSceneIsLoaded;
        LastGameOutcomeManager.UnsubscribeFromEvents(() => {
            LastGameOutcomeManager.Instance.OnInitializeUnfinishedGame -= OnInitializeUnfishedGame;
        });
    }

    /// <summary>
    /// Resumes an unfinished game by applying the full last outcome as if it were a bet response,
    /// then syncs currentBettingRound so the next response is compared with the resumed round.
    /// </summary>
    private void OnInitializeUnfishedGame(object sender, EngineStateData args) {
        ParsePlaceBetResponseAndLaunchGotBalance(LastGameOutcomeManager.Instance.GetFullLastGameOutcomeResponse());
        currentBettingRound = gameSessionData.LastEngineState.CurrentRound;
    }

    /// <summary>
    /// Runs on every scene load but only acts on the game scene: it unloads the initialization
    /// scene, attaches the bet and round handlers, notifies the page and starts balance polling.
    /// </summary>
    private void OnGameSceneIsLoaded(Scene scene, LoadSceneMode mode) {
        // Check if the loaded scene is the game scene
        if (scene.buildIndex != (int)SceneCode.GameScene) {
            return;
        }

        // Unload the InitializationScene
        if (SceneManager.GetSceneByBuildIndex((int)SceneCode.InitializationScene).isLoaded) {
            SceneManager.UnloadSceneAsync((int)SceneCode.InitializationScene);
        }

        // register events
        betManager = FindFirstObjectByType<BetManager>();
        stateController = FindFirstObjectByType<StateController>();

        // Without a bet manager, setup stops here after logging, before any handler is attached.
        if (betManager == null) {
            var msg = "Bet manager must be present in scene";
            Debug.LogException(new Exception(msg));
            throw new Exception(msg);
        }

        betManager.OnPlaceBetOrCheck += OnPlacedBet;

        stateController.OnEndRound += OnEndRound;
        betManager.OnFinalizedBuyIn += OnFinalizedBuyIn;


        LastGameOutcomeManager.Instance.OnInitializeUnfinishedGame += OnInitializeUnfishedGame;
        
        // Tells the page the game is ready and, with 0, that a round is about to start; then the
        // first balance fetch and the polling loop begin.
        JSlibCaller.CallGameReady();
        JSlibCaller.CallRoundStartBefore(0);
        StartCoroutine(GetBalanceCoroutine());
    }

    private void OnInitializeGameFromRGS(object sender, EventArgs args) {
        StartCoroutine(StartRequests());
    }
    #endregion

    #region Initial Requests
    private IEnumerator StartRequests() {
        // Launch data is parsed from the absolute URL first, because the URL generator and the
        // LoadGame body below both depend on it.
        gameSessionData.InitializeLaunchGameDataFromAbsouluteUrl();
        urlGenerator = new URLGenerator(gameSessionData.LaunchGameData.RgsUrl, "LoadGame");
        // Subscribers receive the launch data before the LoadGame request is sent.
        OnLaunchGame(this, gameSessionData.LaunchGameData);

        Debug.Log("Launched Game");

        // Waits for the LoadGame request to finish; its callbacks set LoadGameResponseHttpCode.
        yield return LoadGameCoroutine();
        
        JSlibCaller.CallOnAppFrameReady();
        
        // -1 means loading failed, so the endpoints are not updated and the game is never flagged
        // as loaded.
        if (LoadGameResponseHttpCode == -1) {
            yield break;
        }

        // From here the generator targets PlaceBet for actions and uses the balance, notify and
        // end URLs returned by LoadGame.
        urlGenerator.UpdateEndpoints(
            actionEndpoint: "PlaceBet",
            getBalanceEndpoint: gameSessionData.LoadGameData.BalanceUrl,
            notifyEndpoint: gameSessionData.LoadGameData.NotifyUrl,
            endEndpoint: gameSessionData.LoadGameData.EndUrl
        );

        JSlibCaller.CallGameDataLoaded();

        // A stored last outcome marks a round that can be resumed; it is parsed like a bet
        // response so that balance, ticket and engine state match it.
        if (!string.IsNullOrEmpty(gameSessionData.LoadGameData.LastGameOutcome)) {
            PlaceBetResponse placeBetResponse = JsonConvert.DeserializeObject<PlaceBetResponse>(gameSessionData.LoadGameData.LastGameOutcome);
            ParsePlaceBetResponseAndLaunchGotBalance(placeBetResponse);
            OnReceivedRGSResponse?.Invoke(this, BettingRounds.LoadGameLastGameOutCome);
        }

        //When loading the game the response contains all betlevel limits for sidebets
        if (gameSessionData.LoadGameData.PokerBetLevelLimits == null) {
            // Fallback limits apply when the server sends none: 0.1 to 2500 in total and 0 to 500
            // for each of the five listed bet types, so GetBetLimits finds each of them.
            gameSessionData.LoadGameData.PokerBetLevelLimits = new NineSquarePokerPokerBetSetting() {
                BetMaxTotal = 2500,
                BetMinTotal = 0.1m,
                BetLimits = new BetLimit[] {
                    new() {
                        MaxBet = 500,
                        MinBet = 0,
                        TypeId = BetType.NINE_CARD_COMBO
                    },
                    new() {
                        MaxBet = 500,
                        MinBet = 0,
                        TypeId = BetType.THREE_CARD_COMBO
                    },
                    new() {
                        MaxBet = 500,
                        MinBet = 0,
                        TypeId = BetType.TWO_BET
                    },
                    new() {
                        MaxBet = 500,
                        MinBet = 0,
                        TypeId = BetType.THREE_BET
                    },
                    new() {
                        MaxBet = 500,
                        MinBet = 0,
                        TypeId = BetType.ANTE
                    },
                }
            };
        }
        // Starts a balance fetch followed by the idle-aware polling loop.
        StartCoroutine(GetBalanceCoroutine());

        // Load subscribers and ErrorHandler receive the loaded data before the loaded and launched
        // flags are set.
        OnLoadGame(this, Singleton<ConnectionManager>.Instance.gameSessionData.LoadGameData);
        Singleton<ErrorHandler>.Instance.OnLoadGame(this, Singleton<ConnectionManager>.Instance.gameSessionData.LoadGameData);
        GameLoaded = true;
        GameLaunched = true;

    }

    /// <summary>
    /// Builds the LoadGame body from launch data, with a fixed currency multiplier of 1, and posts
    /// it to the LoadGame URL.
    /// </summary>
    private IEnumerator LoadGameCoroutine() {
        //Prepare URL
        string url = urlGenerator.GetLoadGameUrl();
        LoadGamePostParameters body = new() {
            ClientToken = gameSessionData.LaunchGameData.Token,
            GameCode = gameSessionData.LaunchGameData.GameCode,
            CurrencyCode = gameSessionData.LaunchGameData.CurrencyCode,
            CurrencyMultiplier = 1,
            LanguageCode = gameSessionData.LaunchGameData.Lang,
            Platform = gameSessionData.LaunchGameData.Platform,
            ExtraData = gameSessionData.LaunchGameData.ExtraData
        };

        //Make Request

        var request = CreatePostRequest(url, body);
        yield return ExecuteRequest(
            request,
            onSuccess: response => {
                //Parse Response
                gameSessionData.SetLoadGameData(response);
                // The status code is read from the request the lambda captured, once its result is
                // Success.
                LoadGameResponseHttpCode = request.responseCode;
                Debug.Log("Game loaded successfully.");
            },
            onError: error => {
                // Marks the load as failed so that StartRequests stops after this coroutine.
                LoadGameResponseHttpCode = -1;
                Singleton<ErrorHandler>.Instance.ShowTemporaryProblemError();
            }
        );
    }

    private void OnFinalizedBuyIn(object sender, ClientExtraData args)
    {
        // The buy-in is sent as a coroutine so the event handler returns at once.
        StartCoroutine(PostBuyInStageBetsRequest(args));
    }

    /// <summary>
    /// The client extra data is serialized into the engine input, which is serialized into the
    /// client input, which becomes PlaceBetData.Input; a cheat code from the launch data, when
    /// present, is copied into the extra data before any serialization.
    /// </summary>
    private IEnumerator PostBuyInStageBetsRequest(ClientExtraData args) {
        if (!string.IsNullOrEmpty(gameSessionData.LaunchGameData.CheatCode)) //Only applicable when testing locally
        {
            args.CheatCode = gameSessionData.LaunchGameData.CheatCode;
            Debug.Log($"Got cheat code: {args.CheatCode}");
        }

        //Prepare URL
        NineSquarePokerInput actionInput = new() {
            EngineInput = "",
            LastEngineState = "",
            PossibleStakes = gameSessionData.LoadGameData.Stakes,
            Stake = StakesScreen.CurStake,
            ExtraData = JsonConvert.SerializeObject(args)
        };

        BasicClientInput inputObj = new() {
            Stake = StakesScreen.CurStake,
            EngineInput = JsonConvert.SerializeObject(actionInput)
        };

        PlaceBetData request = new() {
            ClientToken = gameSessionData.LoadGameData.ClientToken,
            PlayerTokenId = gameSessionData.LoadGameData.PlayerTokenId,
            Input = JsonConvert.SerializeObject(inputObj)
        };

        Debug.Log(actionInput.ExtraData);
        // Waits for the bet response so that LastStatusObject holds the new status before
        // RoundStarted reads its balance.
        yield return StartCoroutine(BetPostRequest(request));

        // With no balance the page is not told that the round started; only a warning is logged.
        if (gameSessionData.LastStatusObject.Balance is null)
        {
            Debug.LogWarning("Could not post client side message RoundStarted since LastStatusObject.Balance is null");
        }
        else
        {
            JSlibCaller.CallRoundStarted((decimal)gameSessionData.LastStatusObject.Balance);
        }

    }

    #endregion

    #region Requests
    /// <summary>
    /// Sends a request via Unity's webrequest that needs player interaction
    /// </summary>
    /// <param name="placeBetData"> JSON data to include in the request</param>
    private IEnumerator BetPostRequest(PlaceBetData placeBetData)
    {
        // Stop betting while processing request
        betManager.StopBetting();

        //Prepare URL
        string url = urlGenerator.GetActionUrl();

        //Send Request
        var request = CreatePostRequest(url, placeBetData);
        // On success the response is applied first; betting was stopped at the top of this method
        // and is restarted only when the round did not change.
        yield return ExecuteRequest(
            request,
            onSuccess: response => {
                //Parse Response
                PlaceBetResponse actionResponse = JsonConvert.DeserializeObject<PlaceBetResponse>(response);
                ParsePlaceBetResponseAndLaunchGotBalance(actionResponse);

                //Check for desynchronization
                PlaceBetResponse correctResponse = Singleton<ErrorHandler>.Instance.VerifyStatusObject();
                // A non-null result from VerifyStatusObject is applied on top, replacing the state
                // just written by the first parse.
                if (correctResponse != null) {
                    ParsePlaceBetResponseAndLaunchGotBalance(correctResponse);
                }

                // A changed CurrentRound means the engine advanced: the new round is stored and
                // announced, and betting stays stopped.
                if (currentBettingRound != gameSessionData.LastEngineState.CurrentRound) {
                    currentBettingRound = gameSessionData.LastEngineState.CurrentRound;
                    switch (currentBettingRound - 1) { // CurrentRound counts from 1, BettingRounds from 0
                        // For example, CurrentRound 3 gives 2, which is matched against the
                        // integer values of BettingRounds; a value with no case raises no event.
                        case (int)BettingRounds.PreflopBet:
                            OnReceivedRGSResponse.Invoke(this, BettingRounds.PreflopBet);
                            break;
                        case (int)BettingRounds.FlopBet:
                            OnReceivedRGSResponse.Invoke(this, BettingRounds.FlopBet);
                            break;
                        case (int)BettingRounds.TurnBet:
                            OnReceivedRGSResponse.Invoke(this, BettingRounds.TurnBet);
                            break;
                        case (int)BettingRounds.RiverBet:
                            OnReceivedRGSResponse.Invoke(this, BettingRounds.RiverBet);
                            break;
                        case (int)BettingRounds.Results:
                            OnReceivedRGSResponse.Invoke(this, BettingRounds.Results);
                            break;
                        default:
                            break;
                    }
                } else {
                    // Same round: the action was accepted mid-round, so listeners get InRound and
                    // betting resumes.
                    OnReceivedRGSResponse.Invoke(this, BettingRounds.InRound);
                    betManager.StartBetting();
                }

            },
            onError: error => {
                FindFirstObjectByType<ErrorHandler>().ShowTemporaryProblemError();
            }
        );
    }

    /// <summary>
    /// Builds the same nested input as the buy-in path, but without possible stakes or a last
    /// engine state and with an empty Debug field, then sends it without waiting.
    /// </summary>
    private void OnPlacedBet(object sender, ClientExtraData args) {
        NineSquarePokerInput actionInput = new() {
            EngineInput = "",
            PossibleStakes = null,
            Stake = StakesScreen.CurStake,
            ExtraData = JsonConvert.SerializeObject(args),
        };

        BasicClientInput inputObj = new() {
            Stake = StakesScreen.CurStake,
            EngineInput = JsonConvert.SerializeObject(actionInput)
        };

        PlaceBetData request = new() {
            ClientToken = gameSessionData.LoadGameData.ClientToken,
            PlayerTokenId = gameSessionData.LoadGameData.PlayerTokenId,
            Input = JsonConvert.SerializeObject(inputObj),
            Debug = "",
        };
        StartCoroutine(BetPostRequest(request));
    }

    #endregion

    #region Balance

    /// <summary>
    /// Fetches the balance once, then polls after 60 seconds of continuous input; any frame with no
    /// key, mouse movement or touch resets the timer. For example, 59 seconds of activity followed
    /// by one idle frame restarts the count at 0.
    /// </summary>
    private IEnumerator GetBalanceCoroutine() {
        yield return GetBalanceRequest();

        // balance update timer
        float elapsed = 0f;
        float wait = 60f;
        
        while (true) {
            elapsed += Time.deltaTime;

            if (!Input.anyKey && Input.GetAxis("Mouse X") == 0f && Input.GetAxis("Mouse Y") == 0f && Input.touchCount == 0) {
                elapsed = 0f;
            }

            if (elapsed >= wait) {
                yield return GetBalanceRequest();
                elapsed = 0f;
            }

            // Yields each frame, so deltaTime is added once per frame.
            yield return null;
        }
    }

    /// <summary>
    /// With launchEvent false, the session status is updated without raising OnGotBalance.
    /// </summary>
    public IEnumerator GetBalanceRequest(bool launchEvent = true)
    {
        string url = urlGenerator.GetBalanceUrl();
        ClientBaseRequest body = new()
        {
            ClientToken = gameSessionData.LoadGameData.ClientToken,
            PlayerTokenId = gameSessionData.LoadGameData.PlayerTokenId,
        };

        var request = CreatePostRequest(url, body);
        yield return ExecuteRequest(
            request,
            onSuccess: response => {
                gameSessionData.SetGetBalanceData(response);

                // Null balance data or a null Status.Balance leaves the last status and listeners
                // untouched.
                if (gameSessionData.GetBalanceData is null) {
                    return;
                }

                if (gameSessionData.GetBalanceData.Status.Balance is null) {
                    Debug.LogWarning("Did not update balance. Received Status.Balance == null");
                    return;
                }

                gameSessionData.SetLastRGSStatus(gameSessionData.GetBalanceData.Status);

                if (launchEvent)
                {
                    OnGotBalance?.Invoke(this, gameSessionData.GetBalanceData.Status.Balance);
                }
            },
            onError: null
        );
    }

    /// <summary>
    /// Task-based balance fetch: unlike the coroutine it never raises OnGotBalance, and failures
    /// are only logged.
    /// </summary>
    public async void GetBalanceRequestTask() {
        try {
            string url = urlGenerator.GetBalanceUrl();
            ClientBaseRequest body = new() {
                ClientToken = gameSessionData.LoadGameData.ClientToken,
                PlayerTokenId = gameSessionData.LoadGameData.PlayerTokenId,
            };

            BaseResponse response = await SendRequestAsync<BaseResponse>(url, body);
            gameSessionData.SetGetBalanceData(response);
            gameSessionData.SetLastRGSStatus(response.Status);
           
            Debug.Log("Balance retrieved successfully.");
        } catch (Exception e) {
            Debug.LogError($"GetBalanceRequestTask failed: {e.Message}");
        }
    }
    #endregion

    #region End Request
    /// <summary>
    /// Ends the round using the last ticket id, then after one second reloads the active scene by
    /// its build index.
    /// </summary>
    private IEnumerator EndGameRequest()
    {
        string url = urlGenerator.GetEndUrl();

        var body = new ClientEndGameRequest {
            Id = gameSessionData.LastRGSTicket.Id,
            ClientToken = gameSessionData.LoadGameData.ClientToken,
            PlayerTokenId = gameSessionData.LoadGameData.PlayerTokenId,
        };


        var request = CreatePostRequest(url, body);
        yield return ExecuteRequest(
            request,
            onSuccess: null,
            onError: null
        );

        yield return new WaitForSeconds(1f);
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }
    #endregion

    #region Additional Endpoints

    public async Task<PlaceBetResponse> NotificationRequest()
    {
        // The notify response is deserialized as a PlaceBetResponse.
        string url = urlGenerator.GetNotifyUrl();

        ClientBaseRequest body = new()
        {
            ClientToken = gameSessionData.LoadGameData.ClientToken,
            PlayerTokenId = gameSessionData.LoadGameData.PlayerTokenId,
        };
        
        // Sent from a pool thread: ErrorHandler blocks the main thread on this task, where the
        // request's awaits would otherwise continue.
        return await Task.Run(() => SendRequestAsync<PlaceBetResponse>(url, body)).ConfigureAwait(false);
    }

    #endregion

    #region _____ READ / WRITE _____

    /// <summary>
    /// The end request runs as a coroutine, while the page is told about the round's total win at
    /// once.
    /// </summary>
    private void OnEndRound(object sender, EventArgs args)
    {
        StartCoroutine(EndGameRequest());
        JSlibCaller.CallRoundEnded(BetManager.totalWin);
    }

    public BetLimit GetBetLimits(BetType type) {
        // First throws when no limit of that type exists, so every BetType queried must appear in
        // PokerBetLevelLimits.
        return gameSessionData.LoadGameData.PokerBetLevelLimits.BetLimits.First(betLimit => betLimit.TypeId == type);
    }

    #endregion

    #region _____ UTILITY METHODS _____

    /// <summary>
    /// Central place for ticket and balance handling
    /// </summary>
    private void ParsePlaceBetResponseAndLaunchGotBalance(PlaceBetResponse response)
    {
        // Engine state, extra data, ticket and status are all stored before OnGotBalance fires, so
        // listeners read the new values.
        gameSessionData.SetLastEngineState(response.Input.LastEngineState);
        gameSessionData.SetEngineExtraData(response.Input.ExtraData);
        gameSessionData.SetLastRGSTicket(response.Ticket);
        gameSessionData.SetLastRGSStatus(response.Status);

        // With a null status balance, BalanceAfter is reported instead and the method returns
        // before TicketReceived is sent.
        if (response.Status.Balance is null)
        {
            Debug.LogWarning("Received Status.Balance == null. Updating balance to  PlaceBetResponse.Balance.BalanceAfter");
            OnGotBalance(this, response.Balance.BalanceAfter);
            return;
        }
        else
        {
            OnGotBalance(this, response.Status.Balance);
        }

        // send post message
        JSlibCaller.CallTicketReceived(response);
    }

    public bool IsSideBetResultsReturned()
    {
        // No responses gives false; otherwise the result is true if any side bet response has at
        // least one non-null WinData entry.
        if (gameSessionData.EngineExtraData.SideBetsResponses is null)
        {
            return false;
        }

        var isSideBetResultsReturned = false;
        foreach (var item in gameSessionData.EngineExtraData.SideBetsResponses)
        {
            isSideBetResultsReturned = isSideBetResultsReturned || item.WinData.Any(winData => winData is not null);
        }
        return isSideBetResultsReturned;
    }
    #endregion

    #region _____ REQUEST EXECUTION _____

    /// <summary>
    /// Creates a Unity webrequest with template headers and timeout, ready for execution
    /// </summary>
    /// <param name="url">Url to reach</param>
    /// <param name="body">Object that will be serialized to json and used as the body</param>
    private UnityWebRequest CreatePostRequest(string url, object body) {
        // The body is the object's JSON, UTF-8 encoded; Expect: 100-continue is turned off and the
        // response is buffered so downloadHandler.text can be read.
        UnityWebRequest request = new(url, "POST");

        string json = JsonConvert.SerializeObject(body);
        byte[] bodyRaw = Encoding.UTF8.GetBytes(json);
        request.uploadHandler = new UploadHandlerRaw(bodyRaw);
        request.downloadHandler = new DownloadHandlerBuffer();

        request.useHttpContinue = false;
        request.SetRequestHeader("Content-Type", "application/json");
        request.timeout = REQUEST_TIMEOUT;

        return request;
    }

    /// <summary>
    /// Runs the web request and waits for its completion. Then parses the response
    /// </summary>
    private IEnumerator ExecuteRequest(UnityWebRequest request, Action<string> onSuccess = null, Action<string> onError = null) {
        yield return request.SendWebRequest();

        // Success passes the body text to onSuccess; any other result calls onError, logs and
        // throws, so Dispose below runs only on success.
        if (request.result == UnityWebRequest.Result.Success) {
            onSuccess?.Invoke(request.downloadHandler.text);
        }
        else {
            onError?.Invoke(request.error);
            string msg = $"Request to {request.url} failed: {request.error}";
            Debug.LogError(msg);
            throw new Exception(msg); // Ensures failure is caught upstream
        }

        request.Dispose();
    }

    /// <summary>
    /// Helper method to handle the full lifecycle of a RGS request.
    /// </summary>
    private async Task<T> SendRequestAsync<T>(string url, object requestData) {
        UnityWebRequest request = CreatePostRequest(url, requestData);
        var operation = request.SendWebRequest();

        // Yields until the operation completes, then throws on any non-success result before
        // deserializing the body as T.
        while (!operation.isDone) {
            await Task.Yield();
        }

        if (request.result != UnityWebRequest.Result.Success) {
            string msg = $"Request to {url} failed: {request.error}";
            Debug.LogError(msg);
            throw new Exception(msg);
        }

        T response = JsonConvert.DeserializeObject<T>(request.downloadHandler.text);
        request.Dispose();
        return response;
    }

    #endregion
}
