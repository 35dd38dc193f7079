using UnityEngine;

/// <summary>
/// Runs a level: puts the selected vehicle on the track as the player and starts the race. The
/// selected level and vehicle are 1-based.
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GameManager obj;
    public static int selectedlevel = 1;
    public static int selectedvehicle = 1;
    public static bool PlayerFinished;

    public GameObject[] vehicles;
    public Transform startPoint;
    public TruckController opponent;
    GameObject player;

    /// <summary>
    /// Kept in PlayerPrefs, so coins picked up in a level are there in the garage and after a
    /// restart.
    /// </summary>
    public static int Coins
    {
        get { return PlayerPrefs.GetInt("Coins"); }
        set { PlayerPrefs.SetInt("Coins", value); }
    }

    public static void AddCoins(int coins)
    {
        Coins += coins;
    }

    void Awake()
    {
        obj = this;
        PlayerFinished = false;
    }

    /// <summary>
    /// Every truck wakes paused; the race starts here.
    /// </summary>
    void Start()
    {
        RestartPlayer(startPoint.position);
        opponent.PauseExit();
    }

    public GameObject GetPlayer()
    {
        return player;
    }

    /// <summary>
    /// A crashed truck has lost its wheel joint and wheels, so a fresh truck of the selected
    /// vehicle takes its place at position, already started.
    /// </summary>
    public void RestartPlayer(Vector3 position)
    {
        if (player)
        {
            Destroy(player);
        }
        player = Instantiate(vehicles[selectedvehicle - 1], position, Quaternion.identity) as GameObject;
        player.GetComponent<TruckController>().PauseExit();
    }
}
