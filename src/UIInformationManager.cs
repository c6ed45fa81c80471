/*
 * Exposes the armor text through a static Instance that each Awake overwrites.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIInformationManager : MonoBehaviour
{
    public static UIInformationManager Instance;

    public Text m_ArmorText;

    void Awake()
    {
        Instance = this;
    }
}
