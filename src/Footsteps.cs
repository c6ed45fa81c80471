using UnityEngine;

public class Footsteps : MonoBehaviour
{
    // The footstep clips in use.
    public AudioClip[] stepSounds;
    public AudioClip[] dinoStepSounds;

    public void SetDinoSteps()
    {
        stepSounds = dinoStepSounds;
    }
}
