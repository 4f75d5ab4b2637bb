/*
 * One car cell in the picker. Init stores the car, loads its silhouette sprite, names the object
 * by ID and activates it. Refresh marks it locked when the ID exceeds the highest unlocked ID,
 * showing the lock overlay and a black icon.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Game;
using UnityEngine.UI;
using DG.Tweening;

public class selectCarItem : MonoBehaviour {

	Image icon;
	GameObject lockGo;
	CarDesc data;
	bool isLock;
	public void Init(CarDesc data) {
		this.data = data;
		icon = transform.GetComponent<Image> ();
		lockGo = transform.Find ("lock").gameObject;
		icon.sprite = ResourceMgr.LoadSprite ("UIAtlas/Shadow/shadow_" + data.icon);
		Refresh ();
		gameObject.name = data.ID.ToString ();
		gameObject.SetActive (true);
	}

	public void Refresh() {
		isLock = Global.gPlayerData.iMaxLockedCarId < data.ID;
		lockGo.SetActive (isLock);
		if (isLock) {
			icon.color = Color.black;
		} else {
			icon.color = Color.white;
		}
	}
}
