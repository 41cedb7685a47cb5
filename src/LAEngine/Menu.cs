/*
 * Holds the buttons and callbacks behind the confirm, rules and main menus; each handler acts
 * first and then removes the widgets it drew. ConfirmMenu runs the chosen callback, then destroys
 * the dialog body and both buttons. RulesMenuButtons pages through a string array into r_body's
 * text. MainMenuHandler writes the current level through LALoader, changes levels and removes its
 * own buttons through the delButtons delegate.
 */
using WPFObjects;
using System.Windows;

namespace LAEngine
{
	public class ConfirmMenuButtons
	{
		public LAButton b_confirm;
		public LAButton b_cancel;
		public ActionCallback confirm;
		public ActionCallback cancel;
		public ConfirmMenuButtons(LAButton _b_confirm, LAButton _b_cancel, ActionCallback _confirm, ActionCallback _cancel)
		{
			b_confirm = _b_confirm;
			b_cancel = _b_cancel;
			confirm = _confirm;
			cancel = _cancel;
		}
	}
	public class ConfirmMenu
	{
		public ConfirmMenuButtons Buttons;
		public PictureWPF r_body;
		
		public void OnCancel()
		{
			Buttons.cancel();
			r_body.Destroy();
			Buttons.b_confirm.Destroy();
			Buttons.b_cancel.Destroy();
		}
		
		public void OnConfirm()
		{
			Buttons.confirm();
			r_body.Destroy();
			Buttons.b_confirm.Destroy();
			Buttons.b_cancel.Destroy();
		}
	}
	
	public class RulesMenuButtons
	{
		public LAButton b_prev;
		public LAButton b_back;
		public LAButton b_next;
		public PictureWPF r_body;
		public string[] pages;
		public int page;
		public RulesMenuButtons(LAButton _b_prev, LAButton _b_back, LAButton _b_next)
		{
			b_prev = _b_prev;
			b_back = _b_back;
			b_next = _b_next;
		}
		
		/// <summary>
		/// The constructor does not set pages or r_body, so both must be assigned before the first
		/// ShowPage, which reads pages[page] directly.
		/// </summary>
		public void ShowPage()
		{
			r_body.Text = pages[page];
		}
		
		public void NextPage()
		{
			// Paging stops at both ends: with three pages, NextPage on page 2 stays at 2 and
			// PrevPage on page 0 stays at 0, but the page is still redrawn.
			if (page < pages.Length - 1) page++;
			ShowPage();
		}
		
		public void PrevPage()
		{
			if (page > 0) page--;
			ShowPage();
		}
		
		public void ReturnToMainMenu()
		{
			LAEngine.DrawMainMenu();
			r_body.Destroy();
			b_prev.Destroy();
			b_back.Destroy();
			b_next.Destroy();
		}
	}
	
	public class MainMenuButtons
	{
		public LAButton b_continue;
		public LAButton b_startNew;
		public LAButton b_rules;
		public LAButton b_about;
		public LAButton b_exit;
		public MainMenuButtons(LAButton _b_continue, LAButton _b_startNew, LAButton _b_rules, LAButton _b_about, LAButton _b_exit)
		{
			b_continue = _b_continue;
			b_startNew = _b_startNew;
			b_rules = _b_rules;
			b_about = _b_about;
			b_exit = _b_exit;
		}
	}
	public class MainMenuHandler
	{
		public MainMenuButtons Buttons;
		public LALoader loader;
		public ButtonDisposer delButtons;
		public void StartNewGame()
		{
			// The level is reset to Level_0 and saved before it is read back, so ChangeLevel loads
			// what the file now holds and a later Continue also resumes from Level_0.
			loader.SetValue("$.current_level","Level_0");
			loader.SaveFile();
			LAEngine.ChangeLevel(loader.GetValue<string>("$.current_level"));
			LAGD.BgPic.Visible = false;
		}
		
		public void ShowMainMenu()
		{
			LAEngine.DrawMainMenu();
		}
		
		public void HideMainMenuButtons()
		{
			Buttons.b_continue.Destroy();
			Buttons.b_startNew.Destroy();
			Buttons.b_rules.Destroy();
			Buttons.b_about.Destroy();
			Buttons.b_exit.Destroy();
		}
		
		public void ConfirmStartNew()
		{
			LAEngine.DrawConfirmMenu("ВЫ УВЕРЕНЫ?",StartNewGame,ShowMainMenu);
			delButtons();
		}
		
		public void ContinueGame()
		{
			LAEngine.ChangeLevel(loader.GetValue<string>("$.current_level"));
			delButtons();
			LAGD.BgPic.Visible = false;
		}
		
		public void ShowRulesMenu()
		{
			LAEngine.DrawRulesMenu();
			delButtons();
		}
	}
}
