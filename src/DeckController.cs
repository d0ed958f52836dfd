/*
 * Builds the card grid for a round. populateDeck clears the current cards and the deck holder's
 * children, draws distinct sprites and repeats each pairSize times with a shared type id, sizes
 * the grid cells with FitSquares, then deals the shuffled buffer into new Card objects.
 * generateSpritePairs fills the sprite buffer and typeIds in step, and the dealing loop empties
 * them in step, so index k in one always matches index k in the other. GameController calls
 * populateDeck when a round starts and removeCard when a set is matched, and reads cards back to
 * show or hide the whole deck.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;




public class DeckController : MonoBehaviour {
	public GameObject card;

	public List<Sprite> sprites;
	/// <summary>
	/// Must be empty when populateDeck starts: generateSpritePairs appends one id per sprite, and
	/// the dealing loop removes ids at the same indexes, which empties it again.
	/// </summary>
	public List<int> typeIds;

	public List<Card> cards;

	public AudioSource audioSource;
	public AudioClip[] placeCards;

	public GameController gameController;





	public void populateDeck(int pairSize, int amount){
		cards.Clear();

		// Only the first object tagged deckholder is used, and at least one must exist.
		GameObject[] deckHolders = GameObject.FindGameObjectsWithTag ("deckholder");
		Transform deckHolder = deckHolders [0].transform;

		var gridTransform = deckHolder.GetComponent<GridLayoutGroup> ();

		List<GameObject> toDestroy = new List<GameObject> ();

		foreach (Transform child in deckHolder) {
			toDestroy.Add (child.gameObject);
		}

		// Unity destroys these at the end of the frame, so the old cards are still children while
		// the new ones are added.
		toDestroy.ForEach (child => Destroy(child));

		// The number of types is capped at the sprite count because each type needs its own
		// sprite.
		List<Sprite> spritesBuffer= generateSpritePairs(pairSize, Mathf.Min(amount,sprites.Count));



		var parentRectTransform = deckHolder.transform as RectTransform;


		var padding = 2;

		// Padding is subtracted on both sides. Each cell is fitted with one spacing added, which
		// is then taken off again, so n cells fit with their n - 1 gaps.
		var spacing = Mathf.Max (gridTransform.spacing.x, gridTransform.spacing.y);
		var width = FitSquares (parentRectTransform.rect.width-(padding*2) + spacing, parentRectTransform.rect.height-(padding*2) + spacing ,spritesBuffer.Count) - spacing;
		// For a 300 by 150 holder with spacing 4 and 8 cards, FitSquares gets 300 by 150 and
		// returns 75, so the cells are 71 wide.
		var scale = new Vector2 (width, width);


		gridTransform.cellSize =  scale;



		AudioHelper.playRandomSound (placeCards, audioSource);
		// The body runs before the test, so at least one sprite pair is expected.
		do {

            // Each card gets its own overlay canvas, which is then placed under the deck holder.
            var canvasObject = new GameObject("Canvas");
            Canvas theCanvas = canvasObject.AddComponent<Canvas>();
            theCanvas.renderMode = RenderMode.ScreenSpaceOverlay;
            canvasObject.AddComponent<CanvasScaler>();
            canvasObject.AddComponent<GraphicRaycaster>();


            GameObject cardObject = Instantiate(card);

            // A random index is drawn and removed from both the buffer and typeIds, which shuffles
            // the deal and keeps each sprite with its id.
            int index = UnityEngine.Random.Range (0, spritesBuffer.Count);
			Sprite sprite = spritesBuffer[index];
			spritesBuffer.RemoveAt(index);


			Card cardComponent = cardObject.GetComponent<Card>();
			cardComponent.gameController = gameController;
            RectTransform rt = cardComponent.GetComponent<RectTransform>();

            rt.sizeDelta = scale;


            cardComponent.front = sprite;
			cardComponent.typeId = typeIds[index];
			typeIds.RemoveAt (index);

            cardComponent.hide ();

			cards.Add (cardComponent);
            // Passing false keeps the local size and position rather than the world ones.
            cardObject.transform.SetParent(canvasObject.transform, false);
            canvasObject.transform.SetParent(deckHolder.transform, false);

        } while (spritesBuffer.Count > 0);
	}

	float FitSquares(float x, float y, int n){
		// fit n square in a x by y rectable
		// returns side of single square

		// where S = side of square
		float snm;
		// For x 100, y 50 and n 8, c is 4 columns and 2 rows fit, and 4 times 2 covers 8, so snm
		// is 25; the portrait pass finds d of 2 with 4 rows, so sm is also 25.
		float c =  Mathf.Ceil(Mathf.Sqrt(n  *  x/y));
		if (Mathf.Floor(c  *  y/x) * c < n) {
			snm = y/Mathf.Ceil(c * y/x);
		} else {
			snm = x/c;

		}

		// Rotated 90 degrees to portrait orientation
		float d= Mathf.Ceil(Mathf.Sqrt(n * y/x));
		float sm;
		if (Mathf.Floor(d * x/y) * d < n) {
			sm = x/Mathf.Ceil(x * d/ y);
		} else {
			sm = y/d;
		}
		// The larger side of the two layouts is used.
		return Mathf.Max (snm, sm);
	}



	/// <summary>
	/// Another estimate of the square size. It returns 0 when the area is smaller than the count;
	/// otherwise it derives the columns from sqrt(count / ratio), floors both counts to at least 1
	/// and takes the smaller side that fits. If that grid holds too few tiles, it adds a row and a
	/// column or recomputes one dimension from the count. With width 100, height 50 and 8 tiles it
	/// gets 4 by 2 and returns 25.
	/// </summary>
	float GetTileSize(float width, float height, int tileCount)
	{
		if (width*height < tileCount)
		{
			return 0.0f;
		}

		float ratio = height/width;

		float numTilesWide1 = Mathf.Sqrt(tileCount/ratio);
		float numTilesHigh1 = numTilesWide1 * ratio;

		float newNumTilesWide1 = Mathf.Max(1, Mathf.Floor(numTilesWide1));
		float newNumTilesHigh1 = Mathf.Max(1, Mathf.Floor(numTilesHigh1));

		float tileSize1x = width/ newNumTilesWide1;
		float tileSize1y = height/ newNumTilesHigh1;
		float tileSize1 = Mathf.Min(tileSize1x, tileSize1y);

		newNumTilesWide1 = width / tileSize1;
		newNumTilesHigh1 = height / tileSize1;

		if (newNumTilesWide1 * newNumTilesHigh1 < tileCount)
		{
			if ((newNumTilesWide1+1) * newNumTilesHigh1 < tileCount &&
				(newNumTilesHigh1+1) * newNumTilesWide1 < tileCount)
			{
				tileSize1x = width/ (newNumTilesWide1+1);
				tileSize1y = height/ (newNumTilesHigh1+1);
				tileSize1 = Mathf.Min(tileSize1x, tileSize1y);
			}
			else
			{
				float newNumTilesWide1a = tileCount / newNumTilesHigh1;
				float newNumTilesHigh1a = tileCount / newNumTilesWide1;

				tileSize1x = Mathf.Min(width/ newNumTilesWide1a, height/ newNumTilesHigh1);
				tileSize1y = Mathf.Min(width/ newNumTilesWide1, height/ newNumTilesHigh1a);
				tileSize1 = Mathf.Max(tileSize1x, tileSize1y);
			}
		}

		return tileSize1;
	}




	/// <summary>
	/// Null is ignored; the card leaves cards before destruct is called on it.
	/// </summary>
	public void removeCard(Card c){
		if (c != null) {
			cards.Remove (c);
			c.destruct ();
		}
	}

	/// <summary>
	/// The chosen sprite is removed, so repeated calls give distinct sprites until the list is
	/// empty.
	/// </summary>
	private Sprite randomSprite(List<Sprite> spritesBuffer){
		int index = UnityEngine.Random.Range (0, spritesBuffer.Count);
		Sprite sprite = spritesBuffer[index];
		spritesBuffer.RemoveAt(index);
		return sprite;
	}

	private List<Sprite> generateSpritePairs(int pairSize, int amount){
		List<Sprite> spritesBuffer = new List<Sprite>();




		// Draws come from a copy, so the sprites list itself keeps all its entries.
		List<Sprite> spriteCopy = new List<Sprite>(sprites);

		for (int i = 1; i <= amount; i++) {

			Sprite sprite = randomSprite (spriteCopy);
			for (int j = 0; j < pairSize; j++) {
				spritesBuffer.Add(sprite);
				// The id is the loop counter, shared by the pairSize copies; with pairSize 2 and
				// amount 3 the ids are 1, 1, 2, 2, 3, 3.
				typeIds.Add (i);
			}
		}

		return spritesBuffer;

	}














}
