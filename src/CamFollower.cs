using UnityEngine;

/// <summary>
/// Keeps the camera at offset from the player until StopCam.
/// </summary>
public class CamFollower : MonoBehaviour
{
    public static CamFollower obj;
    public Vector3 offset;
    bool following = true;

    void Awake()
    {
        obj = this;
    }

    void LateUpdate()
    {
        if (following && TruckController.player)
        {
            transform.position = TruckController.player.transform.position + offset;
        }
    }

    public void StopCam()
    {
        following = false;
    }
}
