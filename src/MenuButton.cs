/*
 * On pointer down, restarts the tween with id buttonPress on this object's DOTweenAnimation;
 * pointer up does nothing.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MenuButton: MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
	public MenuButton()
	{
	}

	public void OnPointerDown(PointerEventData ped)
	{
		this.transform.GetComponent<DOTweenAnimation>().DORestartById("buttonPress");
	}

	public void OnPointerUp(PointerEventData ped)
	{
	}
}
