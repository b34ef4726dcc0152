/*
 * Shows a paged pay table. The info button toggles the table's root object and switches the panel
 * into PayInfo mode or back to Idle, while the previous and next buttons cycle through Pages,
 * keeping only the chosen page active.
 */
using UnityEngine;

public class PayInfoControllerScript : MonoBehaviour {
	private InitialControllerScript InitialController;
	public GameObject RootPayInfo;
	public GameObject[] Pages;
	public bool ShowedPayInfo = false;
	/// <summary>
	/// -1 means no page has been chosen yet; InitController then selects page 0.
	/// </summary>
	private int ActivePageIndex = -1;

	public void InitController(InitialControllerScript AInitialController) {
		InitialController = AInitialController;
		ShowedPayInfo = false;
		ActivePageIndex = -1;
		RootPayInfo.SetActive(false);
		SetActivePage(0);
	}

	public void InfoButtonPressed() {
		ShowedPayInfo = !ShowedPayInfo;
		if (ShowedPayInfo) {
			// Calls the panel's mode handler directly, which locks every control except Info while
			// the table is open.
			InitialController.PanelController.OnSlotSetMode(SlotControllerScript.EnumSlotMode.PayInfo);
			RootPayInfo.SetActive(true);
		} else {
			InitialController.PanelController.OnSlotSetMode(SlotControllerScript.EnumSlotMode.Idle);
			RootPayInfo.SetActive(false);
		}
	}

	public void ShowPrevPage() {
		// Wraps around at both ends: with three pages, previous from page 0 goes to page 2, and
		// next from page 2 goes back to page 0.
		if (ActivePageIndex <= 0) {
			SetActivePage(Pages.Length - 1);
		} else {
			SetActivePage(ActivePageIndex - 1);
		}
	}

	public void ShowNextPage() {
		if (ActivePageIndex >= Pages.Length - 1) {
			SetActivePage(0);
		} else {
			SetActivePage(ActivePageIndex + 1);
		}
	}

	private void SetActivePage(int PageIndex) {
		ActivePageIndex = PageIndex;
		for (int index = 0; index < Pages.Length; index++) {
			if (index == PageIndex) {
				Pages[index].SetActive(true);
			} else {
				Pages[index].SetActive(false);
			}
		}
	}
}
