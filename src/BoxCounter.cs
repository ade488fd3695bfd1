/*
 * Shows the pack's CurrentSize / MaxSize every frame, white while there is room and red once the
 * size reaches or exceeds the maximum.
 */
using UnityEngine;
using UnityEngine.UI;

public class BoxCounter : MonoBehaviour
{

    private Text text;

    private bool cantloot = false;

    private float t = 0;

    private float cupT = 0;

    public float CoafSize = 1.000005f;

    private void Start()
    {
        text = GetComponent<Text>();
    }

    private void Update()
    {
        UpdateCount();
    }

    public void UpdateCount()
    {
        if (ShopPack.Instance.CurrentSize < ShopPack.Instance.MaxSize)
        {
            text.color = Color.white;
        }
        else
        {
            text.color = Color.red;
            cantloot = true;
            t = 4f;
            cupT = t / 2;
        }
        text.text = string.Format("{0} / {1}", ShopPack.Instance.CurrentSize, ShopPack.Instance.MaxSize);
    }
}
