/*
 * Hides this coin and adds 10 coins when a layer-8 object enters its trigger.
 */
using UnityEngine;

public class CoinCollector : MonoBehaviour
{

    void Start()
    {

    }
    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.layer == 8)
        {
            gameObject.SetActive(false);
            GameManager.AddCoins(10);
        }
    }
}
