/*
 * Builds and manages overlays for each cell of the visible slot grid: gray frames or gray
 * animations on symbols that are not in the current win animation list, and back frames made by
 * rendering a symbol's area into a texture. Start sizes two grids from the slot controller's reel
 * and row counts, so it must run before any other method. Cell (i, j) maps to symbol j plus the
 * offset count in reel i, which skips the leading symbols. Back frames are cached in their grid,
 * attached to the symbol when shown and parked under this object when hidden, instead of being
 * rebuilt.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class BackFramesControllerScript : MonoBehaviour {
	public SlotControllerScript SlotController;
	public Canvas MainCanvas;
	private CanvasScaler MainCanvasScaler;
	public Camera MainCamera;
	public Camera RenderCamera;
	public RenderTexture Render_Texture;
	
	public int BackFrameWidth = 128;
	public int BackFrameHeight = 128;

	public GameObject GrayBackFramePrefab;

	/// <summary>
	/// Both grids are indexed [reel, visible row], and a null entry means no overlay exists yet for
	/// that cell.
	/// </summary>
	public GameObject[,] BackFramesArray;
	public GameObject[,] GrayFramesArray;

	int CountReels;
	int CountSymbolsInReel;

	GameObject ObjectInstance;

	// Use this for initialization
	void Start () {
		MainCanvasScaler = MainCanvas.GetComponent<CanvasScaler>();

		CountReels = SlotController.GetCountReels();
		CountSymbolsInReel = SlotController.GetCountSymbolsInReel();
		BackFramesArray = new GameObject[CountReels, CountSymbolsInReel];
		GrayFramesArray = new GameObject[CountReels, CountSymbolsInReel];

		for (int i = 0; i < CountReels; i++) {
			for (int j = 0; j < CountSymbolsInReel; j++) {
				BackFramesArray[i, j] = null;
				GrayFramesArray[i, j] = null;
			}
		}
	}

	public void ShowAllGraySymbols() {
		// The offset is added to the row index, so row 0 is the first symbol after the offset ones
		// in the reel's list.
		int OffsetSymbol = SlotController.GetCountOffsetSymbolInReel();
		// перебираем заново все символы
		for (int i = 0; i < CountReels; i++) {
			for (int j = 0; j < CountSymbolsInReel; j++) {
				GameObject SymObj = SlotController.SlotScript.reels[i].symbols[j + OffsetSymbol];
				CachWinSymbols CachSym = SlotController.WinAnimController.CurrentAnimCircleSetup.FindInCachWinAnimationList(SymObj);
				// A null lookup means the symbol is not in the current win animation list, so only
				// those symbols play the gray animation.
				if (CachSym == null) {
					CreateGraySymbol(i, j);
				}
			}
		}
	}

	public void CreateGraySymbol(int ReelIndex, int SymbolIndex) {
		int OffsetSymbol = SlotController.GetCountOffsetSymbolInReel();
		GameObject SymObj = SlotController.SlotScript.reels[ReelIndex].symbols[SymbolIndex + OffsetSymbol];
		SlotSymbolExt SymExt = SymObj.GetComponent<SlotSymbolExt>();
		SymExt.PlayAnimationGray();
	}

	public void ShowAllGrayFrame() {
		int OffsetSymbol = SlotController.GetCountOffsetSymbolInReel();
		// перебираем заново все символы
		for (int i = 0; i < CountReels; i++) {
			for (int j = 0; j < CountSymbolsInReel; j++) {
				GameObject SymObj = SlotController.SlotScript.reels[i].symbols[j + OffsetSymbol];
				GameObject GraySym = GrayFramesArray[i, j];
				CachWinSymbols CachSym = SlotController.WinAnimController.CurrentAnimCircleSetup.FindInCachWinAnimationList(SymObj);
				// Cells outside the win list get a frame if they lack one, and cells in it lose
				// any frame they have, so calling this again after the win list changes brings the
				// grid in line with it.
				if (CachSym == null) {
					if (GraySym == null) {
						CreateGrayFrame(i, j, SymObj);
					}
				} else {
					if (GraySym != null) {
						UnityEngine.Object.DestroyObject(GraySym);
						GrayFramesArray[i, j] = null;
					}
				}
			}
		}
	}

	private void CreateGrayFrame(int ReelIndex, int SymbolIndex, GameObject objsym) {
		SpriteRenderer SymRend = objsym.GetComponent<SpriteRenderer>();

		// The frame becomes a child of the symbol at zero offset and unit scale, so it follows the
		// symbol and sorts by ORDER_GRAYFRAME.
		ObjectInstance = GameObject.Instantiate(GrayBackFramePrefab);
		ObjectInstance.transform.SetParent(objsym.transform);
		ObjectInstance.transform.localPosition = new Vector3(0f, 0f, 0f);
		ObjectInstance.transform.localScale = new Vector3(1f, 1f, 1f);
		SpriteRenderer SpriteRend = ObjectInstance.GetComponent<SpriteRenderer>();
		SpriteRend.sortingOrder = SlotSettings.ORDER_GRAYFRAME;

		GrayFramesArray[ReelIndex, SymbolIndex] = ObjectInstance;
		ObjectInstance = null;
	}

	public void ShowBackFrame(GameObject SymbolObject) {
		int OffsetSymbol = SlotController.GetCountOffsetSymbolInReel();
		for (int i = 0; i < CountReels; i++) {
			for (int j = 0; j < CountSymbolsInReel; j++) {
				GameObject SymObj = SlotController.SlotScript.reels[i].symbols[j + OffsetSymbol];
				// Every visible cell is compared by reference, and a frame is shown at each match.
				if (SymObj == SymbolObject) {
					ShowBackFrame(i, j);
				}
			}
		}
	}

	public void ShowBackFrame(int ReelIndex, int SymbolIndex) {
		// The first call renders a new frame; later calls reuse the cached object and attach it to
		// whatever symbol now sits in that cell.
		if (BackFramesArray[ReelIndex, SymbolIndex] == null) {
			BackFramesArray[ReelIndex, SymbolIndex] = CreateBackFrame(ReelIndex, SymbolIndex);
		} else {
			int OffsetSymbol = SlotController.GetCountOffsetSymbolInReel();
			GameObject SymObj = SlotController.SlotScript.reels[ReelIndex].symbols[SymbolIndex + OffsetSymbol];
			BackFramesArray[ReelIndex, SymbolIndex].transform.SetParent(SymObj.transform);
			BackFramesArray[ReelIndex, SymbolIndex].transform.localScale = new Vector3(1f, 1f, 1f);
			BackFramesArray[ReelIndex, SymbolIndex].SetActive(true);
		}
	}

	public void HideBackFrame(int ReelIndex, int SymbolIndex) {
		if (BackFramesArray[ReelIndex, SymbolIndex] != null) {
			// Parking the hidden frame under this object takes it off the symbol while keeping it
			// cached for ShowBackFrame.
			BackFramesArray[ReelIndex, SymbolIndex].transform.SetParent(transform);
			BackFramesArray[ReelIndex, SymbolIndex].transform.localScale = new Vector3(1f, 1f, 1f);
			BackFramesArray[ReelIndex, SymbolIndex].SetActive(false);
		}
	}

	public void HideAllBackFrames() {
		for (int i = 0; i < CountReels; i++) {
			for (int j = 0; j < CountSymbolsInReel; j++) {
				HideBackFrame(i, j);
			}
		}
	}

	public void CreatAllBackFranes() {
		for (int i = 0; i < CountReels; i++) {
			for (int j = 0; j < CountSymbolsInReel; j++) {
				BackFramesArray[i, j] = CreateBackFrame(i, j);
			}
		}
	}

	public GameObject CreateBackFrame(int ReelIndex, int SymbolIndex) {
		int OffsetSymbol = SlotController.GetCountOffsetSymbolInReel();
		GameObject SymObj = SlotController.SlotScript.reels[ReelIndex].symbols[SymbolIndex + OffsetSymbol];
		float FrameWidth = BackFrameWidth;
		float FrameHeight = BackFrameHeight;
		float pixUnitsHeight = MainCanvasScaler.referenceResolution.y / 2 / MainCamera.orthographicSize;
		float Kof = pixUnitsHeight / FrameHeight;
		float FrameWidthWorld = Kof / FrameHeight * FrameWidth;

		// The render camera sits over the symbol, 10 units back along z, so it captures that
		// symbol's area.
		RenderCamera.transform.position = SymObj.transform.position + (new Vector3(0f, 0f, -10f));
		// This reduces to BackFrameHeight / (2 * referencePixelsPerUnit); for example, 128 and 100
		// give 0.64, a view 1.28 units tall that maps to 128 pixels at that scale.
		RenderCamera.orthographicSize = MainCamera.orthographicSize / ((MainCamera.orthographicSize*2) * MainCanvasScaler.referencePixelsPerUnit / BackFrameHeight);
		RenderCamera.aspect = (float)BackFrameWidth / (float)BackFrameHeight;
		// The camera is enabled only around the manual Render call, then turned off so it does not
		// keep rendering each frame.
		RenderCamera.gameObject.SetActive(true);
		RenderCamera.Render();
		RenderCamera.gameObject.SetActive(false);
		Texture2D Texture = GetRTPixels(Render_Texture);
		// Using the canvas pixels-per-unit gives the sprite the same world size as the captured
		// area.
		Sprite SpriteFrame = Sprite.Create(Texture, new Rect(0.0f, 0.0f, BackFrameWidth, BackFrameHeight), new Vector2(0.5f, 0.5f), MainCanvasScaler.referencePixelsPerUnit);

		GameObject SpriObj = new GameObject();
		SpriObj.name = "BackFrame";
		SpriObj.layer = LayerMask.NameToLayer(SlotSettings.LAYER_REELS);
		SpriteRenderer SpriRenderer = SpriObj.AddComponent<SpriteRenderer>();
		SpriRenderer.sprite = SpriteFrame;
		SpriRenderer.sortingOrder = SlotSettings.ORDER_BACKFRAME;
		SpriObj.transform.SetParent(SymObj.transform);
		SpriObj.transform.localPosition = new Vector3(0f, 0f, 0f);
		SpriObj.transform.localScale = new Vector3(1f, 1f, 1f);
		return SpriObj;
	}

	private Texture2D GetRTPixels(RenderTexture rt) {
		// Remember currently active render texture
		RenderTexture currentActiveRT = RenderTexture.active;

		// Set the supplied RenderTexture as the active one
		RenderTexture.active = rt;

		// Create a new Texture2D and read the RenderTexture image into it
		Texture2D tex = new Texture2D(rt.width, rt.height);
		tex.ReadPixels(new Rect(0, 0, tex.width, tex.height), 0, 0);
		// Apply uploads the read pixels so that the sprite made from this texture shows them.
		tex.Apply();

		// Restore previously active render texture
		RenderTexture.active = currentActiveRT;
		return tex;
	}

}
