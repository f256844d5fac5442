/*
 * On Start, passes the session's loaded game data to StakesScreen.LoadPage.
 */
using UnityEngine;

public class StakeLoader : MonoBehaviour
{
    GameSessionData gameSessionData;

    private void Start()
    {
        gameSessionData = FindFirstObjectByType<GameSessionData>(FindObjectsInactive.Include);    
        FindFirstObjectByType<StakesScreen>(FindObjectsInactive.Include).LoadPage(gameSessionData.LoadGameData);
    }
}
