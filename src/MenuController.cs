/*
 * Switches menus by activating the one passed to Show, if it is one of the three, and deactivating
 * the rest; GachaReRoll hands straight to the gacha.
 */
using UnityEngine;

public class MenuController : MonoBehaviour
{
	public GamePlayScript Gameplay;
	public HomeMenuController HomeMenu;
	public IndySelectMenuController SelectMenu;
	public IndyGacha Gacha;

	public void GoToHome()
	{
		Show(HomeMenu);
	}

	public void GoToSelectCat()
	{
		Show(SelectMenu);
	}

	public void GoToCatGatcha()
	{
		Show(Gacha);
	}

	public void GachaReRoll()
	{
		Gacha.InitGacha(true);
	}

	// Null hides every menu.
	public void Show(MonoBehaviour menu)
	{
		HomeMenu.gameObject.SetActive(menu == HomeMenu);
		SelectMenu.gameObject.SetActive(menu == SelectMenu);
		Gacha.gameObject.SetActive(menu == Gacha);
	}
}
