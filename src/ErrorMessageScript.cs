/*
 * Shows an error overlay on demand, then steps the object named "Player" through a fixed list of
 * positions and finally restores it. The overlay starts invisible. ErrorOut makes it opaque and
 * starts the countdown in Update. When the countdown ends, the overlay hides again and Update
 * teleports the player to each entry of the transport arrays, one per interval. After the last
 * entry it sends "UnturnToStone" to the player and destroys this object.
 */
using System;
using UnityEngine;

[Serializable]
public class ErrorMessageScript : MonoBehaviour
{
    public float timeout = 10f;

    public float transportTimeout = 1f;

    /// <summary>
    /// transportX, transportZ and transportR share one index, so transportZ and transportR must be
    /// at least as long as transportX, which sets the number of steps.
    /// </summary>
    public float[] transportX = new float[5];

    public float[] transportZ = new float[5];

    /// <summary>
    /// A negative entry leaves the player's yaw unchanged for that step.
    /// </summary>
    public float[] transportR = new float[5];

    private GameObject playerObject;

    private bool timing;

    private bool transporting;

    private float transport;

    /// <summary>
    /// Starts at -1 so the first increment in Update selects entry 0.
    /// </summary>
    private int transportIndex = -1;

    public virtual void Start()
    {
        playerObject = GameObject.Find("Player");
        var color = guiTexture.color;
        color.a = 0;
        guiTexture.color = color;
        // The configured interval is kept in transport and the countdown field is zeroed, so the
        // first teleport happens on the first transporting frame without waiting.
        transport = transportTimeout;
        transportTimeout = 0;
    }

    public virtual void Update()
    {
        if (timing)
        {
            if (transporting)
            {
                transportTimeout -= Time.deltaTime;
                if (transportTimeout <= 0)
                {
                    // With transport = 1 and five entries, the teleports land at about 0, 1, 2, 3
                    // and 4 seconds after the overlay hides, and "UnturnToStone" is sent at about
                    // 5 seconds.
                    transportTimeout = transport;
                    transportIndex++;
                    if (transportIndex >= transportX.Length)
                    {
                        playerObject.SendMessage("UnturnToStone");
                        Destroy(this.gameObject);
                    }
                    else
                    {
                        TransportPlayer();
                    }
                }
            }
            else
            {
                timeout -= Time.deltaTime;
                if (timeout <= 0)
                {
                    var color = guiTexture.color;
                    color.a = 0;
                    guiTexture.color = color;
                    // Switching to transporting stops this branch, so timeout is not decremented
                    // again.
                    transporting = true;
                }
            }
        }
    }

    public virtual void ErrorOut()
    {
        var color = guiTexture.color;
        color.a = 1;
        guiTexture.color = color;
        // Nothing happens in Update until this flag is set.
        timing = true;
    }

    public virtual void TransportPlayer()
    {
        var playerPosition = playerObject.transform.position;
        playerPosition.x = transportX[transportIndex];
        playerObject.transform.position = playerPosition;
        playerPosition = playerObject.transform.position;
        playerPosition.z = transportZ[transportIndex];
        playerObject.transform.position = playerPosition;
        // Only the yaw is replaced, and the other Euler angles are kept.
        if (transportR[transportIndex] >= 0)
        {
            var rotation = playerObject.transform.rotation.eulerAngles;
            // R is the yaw in degrees.
            rotation.y = transportR[transportIndex];
            playerObject.transform.rotation = Quaternion.Euler(rotation);
        }

        // Setting the child camera's pitch to zero after each teleport leaves it looking level.
        var cameraAngles = playerObject.transform.Find("Main Camera").transform.rotation.eulerAngles;
        cameraAngles.x = 0;
        playerObject.transform.Find("Main Camera").transform.rotation = Quaternion.Euler(cameraAngles);
    }
}
