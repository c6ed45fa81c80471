using UnityEngine;

public class PlayerTrigger : MonoBehaviour
{
    public doorOpen door;

    // The player walking in opens the door once it is unlocked.
    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player") && door.unlocked)
        {
            door.OpenDoor();
        }
    }
}
