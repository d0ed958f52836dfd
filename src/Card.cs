using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// One card of the board: its Image shows the front or the back, and a tap hands the card to the game.
/// </summary>
public class Card : MonoBehaviour, IPointerClickHandler {

	public GameController gameController;
	public Sprite front;
	public Sprite back;
	public int typeId;
	public bool disabled;

	public void OnPointerClick(PointerEventData eventData){
		gameController.makeSelection (gameObject);
	}

	public void show(){
		GetComponent<Image> ().sprite = front;
	}

	public void hide(){
		GetComponent<Image> ().sprite = back;
	}

	public void turnBackToFront(){
		show ();
	}

	public void turnFrontToBack(){
		hide ();
	}

	public void destruct(){
		Destroy (gameObject);
	}

}
