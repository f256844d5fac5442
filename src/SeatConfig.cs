/*
 * Config asset whose betManager field is assigned at runtime and never saved into the asset.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "SeatConfig", menuName = "Config/Seat")]
public class SeatConfig : ScriptableObject
{
    [System.NonSerialized]public BetManager betManager;
    void Start()
    {

    }

    void Update()
    {

    }
}
