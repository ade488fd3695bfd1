/*
 * Switches the attack button icon on the assigned Image between a hand sprite and a harpoon
 * sprite.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;




public class AttackButtonSprite : MonoBehaviour
{
    public Image img;
    public Sprite Hand;
    public Sprite Harpoon;

    private static AttackButtonSprite _instance;
    /// <summary>
    /// Finds the scene instance on first use; if there is none, it creates a new object carrying
    /// this component.
    /// </summary>
    public static AttackButtonSprite Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<AttackButtonSprite>();
                if (_instance == null)
                {
                    GameObject _go = new GameObject("AttackButtonSprite");
                    _instance = _go.AddComponent<AttackButtonSprite>();
                }
            }
            return _instance;
        }
    }


    public void SetHarpoon()
    {
        img.sprite = Harpoon;
    }

    public void SetHand()
    {
        img.sprite = Hand;
    }
}
