/*
 * Fills one prize-probability row with a prize's text and its weight shown as a percentage, then
 * makes the row visible.
 */
using DG.Tweening;
using Game;
using Tools;
using UnityEngine;
using UnityEngine.UI;

public class SpinInfoItem : MonoBehaviour
{
    Text txt1;
    Text txt2;
    public void Init(PrizeDesc data)
    {
        txt1 = transform.Find("txt1").GetComponent<Text>();
        txt2 = transform.Find("txt2").GetComponent<Text>();

        txt1.SetText(data.text);
        txt2.text = $"{data.weight}%";
        this.gameObject.SetActive(true);
    }  
}
