/*
 * Loads card face sprites from Resources in two sizes, normal and mini, each with a two-color and
 * a four-color set, and chooses which set lookups return. The choice is kept in PlayerPrefs and
 * driven by two toggles found through CardsColorToggles. Turning either toggle on sets
 * isFourColors, which saves the choice, passes it to both PlayingCards instances and raises
 * onCardsFaceStyleChanged. Start restores the saved choice, wires the toggles and loads the
 * sprites; GetCardSprite also loads them on first use if Start hasn't run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class PlayingCardsLoader : MonoBehaviour, IReferenceProvider
{
    public PlayingCards NormalCards = new PlayingCards("CardsToUse/2ColorNormal/", "CardsToUse/4ColorNormal/");
    public PlayingCards MiniCards = new PlayingCards("CardsToUse/2ColorMini/", "CardsToUse/4ColorMini/");


    private Toggle twoColorToggle;
    private Toggle fourColorToggle;

    /// <summary>
    /// Static, so every loader instance reads and writes the same choice.
    /// </summary>
    public static bool _isFourColors;
    public bool isFourColors
    {
        get { return _isFourColors; }
        set
        {
            // Assigns the field and saves 1 for four colors or 0 for two in one expression; Start
            // reads the same key.
            PlayerPrefs.SetInt("CardsVisualIndex", (_isFourColors = value) ? 1 : 0);
            SetFourColorBoolInPlayingCards(value);
            onCardsFaceStyleChanged?.Invoke();
        }

    }
    public event Action onCardsFaceStyleChanged;

    public void Start()
    {
        FindToggles();

        // Goes through the setter, so onCardsFaceStyleChanged is raised here once at start.
        isFourColors = PlayerPrefs.GetInt("CardsVisualIndex", 0) == 1;
        twoColorToggle.isOn = !isFourColors;
        fourColorToggle.isOn = isFourColors;

        SetFourColorBoolInPlayingCards(isFourColors);

        // Removes every listener on both toggles, including ones added by other components, before
        // attaching the two below.
        twoColorToggle.onValueChanged.RemoveAllListeners();
        fourColorToggle.onValueChanged.RemoveAllListeners();

        twoColorToggle.onValueChanged.AddListener(isOn =>
        {
            // Reacting only to true means a switch that turns one toggle on and the other off
            // applies the choice once.
            if (isOn) { isFourColors = false; }
        });

        fourColorToggle.onValueChanged.AddListener(isOn =>
        {
            if (isOn) { isFourColors = true; }
        });

        LoadCardsFromPaths();
    }

    private void FindToggles()
    {
        CardsColorToggles colorToggles = FindFirstObjectByType<CardsColorToggles>(FindObjectsInactive.Include);
        twoColorToggle = colorToggles.TwoColorToggle;
        fourColorToggle = colorToggles.FourColorToggle;
    }

    private void SetFourColorBoolInPlayingCards(bool isFourColor)
    {
        NormalCards.IsFourColors(isFourColor);
        MiniCards.IsFourColors(isFourColor);
    }

    void LoadCardsFromPaths()
    {
        NormalCards.LoadCardsFromPaths();
        MiniCards.LoadCardsFromPaths();
    }

    public class PlayingCards
    {
        /// <summary>
        /// The path to 4 color cards
        /// </summary>
        private readonly string fourColorCardPath;

        /// <summary>
        /// The path to two color cards
        /// </summary>
        private readonly string twoColorCardPath;

        /// <summary>
        /// Dictionary that holds four color sprites by name.
        /// </summary>
        private Dictionary<string, Sprite> fourColorCards;

        /// <summary>
        /// Dictionary that holds two color sprites by name.
        /// </summary>
        private Dictionary<string, Sprite> twoColorCards;

        /// <summary>
        /// Boolean controlling the color of cads.
        /// </summary>
        private bool isFourColors;

        public PlayingCards(string twoColorCardPath, string fourColorCardPath)
        {
            this.twoColorCardPath = twoColorCardPath;
            this.fourColorCardPath = fourColorCardPath;
        }


        /// <summary>
        /// Load cards from their paths
        /// </summary>
        public void LoadCardsFromPaths()
        {
            // Fresh dictionaries on each call, so a reload replaces the old entries rather than
            // merging with them.
            this.twoColorCards = new();
            this.fourColorCards = new();

            Sprite[] twoColorCards = Resources.LoadAll<Sprite>(twoColorCardPath);
            Sprite[] fourColorCards = Resources.LoadAll<Sprite>(fourColorCardPath);

            foreach (var sprite in twoColorCards)
            {
                // Keys drop the last two characters of each sprite name. A name shorter than two
                // characters makes Substring throw, and two sprites with the same trimmed name
                // make Add throw.
                this.twoColorCards.Add(sprite.name.Substring(0, sprite.name.Length - 2), sprite);
            }

            foreach (var sprite in fourColorCards)
            {
                this.fourColorCards.Add(sprite.name.Substring(0, sprite.name.Length - 2), sprite);
            }
        }

        /// <summary>
        /// Retrieve a card by name.
        /// </summary>
        /// <param name="cardName"></param>
        /// <returns></returns>
        public Sprite GetCardSprite(string cardName)
        {
            // Loads lazily when a lookup comes before LoadCardsFromPaths, for example from a
            // displayer running before this loader's Start.
            if (fourColorCards == null || twoColorCards == null)
            {
                LoadCardsFromPaths();
            }

            try
            {
                // A missing key throws KeyNotFoundException, caught below, so an unknown name logs
                // an error and returns null.
                return isFourColors ? fourColorCards[cardName] : twoColorCards[cardName];
            }
            catch (Exception)
            {

                Debug.LogError($"Card named {cardName} does not exist in card sprite dictionaries. ");
                return null;
            }


        }

        public void IsFourColors(bool isFourColors)
        {
            this.isFourColors = isFourColors;
        }
    }


    #region IReferenceProvider functions
    public void RegisterReference(IReferenceHolder holder)
    {
        holder.RegisterReference(this);
    }
    public void UnregisterReference()
    {

    }
    #endregion

}
