using UnityEngine;

public class Pickup_Armor : MonoBehaviour
{
    FPSPlayer player;
    FPSRigidBodyWalker playerWalker;
    Transform myTransform;
    public Footsteps footS;

    UIManager managerUI;

    public GameObject suitUpgradeCanvas;

    public Material playerMat;

    public int newWalkSpeed; 

    public int newSpeed;
    public int newJumpSpeed;
    public int newHeight;

    public float healthToAdd;

    public float armorVarforFPS;

    public float armorToAdd = 25.0f;
    public bool removeOnUse = true;
    public bool simpleArmorPiece;

    public AudioClip pickupSound;
    public AudioClip fullSound;
   
    // Use this for initialization
    void Start ()
    {
        myTransform = transform;
        player = Locator.Get<FPSPlayer> ();
        playerWalker = Locator.Get<FPSRigidBodyWalker> ();
        footS = player.gameObject.GetComponent<Footsteps> ();
    }

    void PickUpItem()
    {
        managerUI = Locator.Get<UIManager>();
        managerUI.ArmorUIBar.SetActive(true);
        UIInformationManager.Instance.m_ArmorText.text = "AP: " + armorToAdd;
        managerUI.SetArmor(armorToAdd, armorToAdd);
        // The armor bar and text are updated before this check, so they change even when no player
        // is set or health and armor are full.
        if (!player) return; // Could not find a Player

        // Give the player life and armor, if health or armor is not full
        if (player.hitPoints < player.maximumHitPoints || player.armorPoints < armorToAdd) 
        {
                player.HealPlayer (healthToAdd);

            // Play the healing sound
            if (pickupSound) 
            {
                AudioSource.PlayClipAtPoint (pickupSound, myTransform.position, 0.75f);
            }

            // Removing on use...
            if (removeOnUse) 
            {
                // Destroy this object
                Destroy (gameObject);
            }

            //DETERMINE WHICH CONFIGURATION TO ADD
            if (simpleArmorPiece) 
            {

                //SET ARMOR POINTS INT
                player.armorPoints = armorToAdd;
                // Armor is overwritten, not added. Both current and maximum become armorToAdd, for
                // example 25.
                player.maximumArmorPoints = armorToAdd;

                player.armorVar = armorVarforFPS;
                player.isArmored = true;

                player.helmetArmor.SetActive (true);

            }
            else 
            {

                player.armorVar = armorVarforFPS;
                player.isArmored = true;

                player.armorPoints = armorToAdd;
                player.maximumArmorPoints = armorToAdd;
                player.helmetSuit.SetActive (true);
                // The suit also replaces the jump, walk and sprint speeds and switches the
                // footstep set.
                playerWalker.jumpSpeed = newJumpSpeed;
                playerWalker.walkSpeed = newWalkSpeed;
                playerWalker.sprintSpeed = newSpeed;
                footS.SetDinoSteps ();

            }
        } 
        else 
        {
            if (fullSound) 
            {
                AudioSource.PlayClipAtPoint (fullSound, myTransform.position, 0.75f);
            }
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        // player is resolved in Start, and collisions are ignored while it is unset.
        if (!player)
            return;
        
        //If the OBJECT coming into contact has the tag of Player,
        //then we pick up the item
        if (collision.collider.CompareTag("Player")) 
        {
            PickUpItem ();
        }
    }
}
