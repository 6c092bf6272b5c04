/*
 * Guards an action behind a random multiplication question. Init picks two factors and three
 * random distractors, and InitUI puts the correct product on one of four buttons at a random
 * position. A button press compares its label with the product. The result reaches subscribers of
 * the static OnParentalControlCompleted event only after the close callback runs, and only if an
 * answer was picked.
 */
namespace Eltanix
{
	using System;
	using UnityEngine;
	using UnityEngine.UI;

	public class UIParentalControlController : UIWindowController 
	{
		/// <summary>
		/// Static, so listeners subscribe without holding a reference to this window. It receives
		/// true when the chosen value equals the product.
		/// </summary>
		public static event Action<bool> OnParentalControlCompleted;

		public Text OperationText;
		public Text ResultButton0;
		public Text ResultButton1;
		public Text ResultButton2;
		public Text ResultButton3;
		private int Operand1;
		private int Operand2;
		private int Result1;
		private int Result2;
		private int Result3;
		private int ResultOK;
		private int resultPosition;
		
		private bool resultOperation;
		private bool optionSelected = false;
		public bool CloseWithAnimation = true;
		public bool ExitWithAnimation = true;

		private string operationFormat = "{0} x {1} = {2}";

		public override void Init(bool forceLoad = false)
		{
			base.Init(forceLoad);

			InitOperation();
			InitUI();
		}
		
		public override void InitControllers(bool forceLoad = false)
		{
		}

		public virtual void Exit()
		{
			Close(true, delegate (UIWindowController windowController) 
			                      {
									if(OnParentalControlCompleted != null && optionSelected)
				                    {
				                        OnParentalControlCompleted(resultOperation);
				                    }
				                    ClosePopUp(false);

			                      });
		}

		private void InitOperation()
		{
			optionSelected = false;
			// The int overload of Random.Range excludes its upper bound, so each factor is 1 to 8
			// and the product is at most 64.
			Operand1 = UnityEngine.Random.Range(1, 9);
			Operand2 = UnityEngine.Random.Range(1, 9);

			ResultOK = Operand1 * Operand2;
			// Distractors are drawn from 1 to 98 and are not compared with ResultOK. If one equals
			// the product, its button also counts as correct, because CheckOperation compares
			// values, not positions.
			Result1 = UnityEngine.Random.Range(1, 99);
			Result2 = UnityEngine.Random.Range(1, 99);
			Result3 = UnityEngine.Random.Range(1, 99);
			// Yields 0 to 3, one value for each case of InitUI's switch.
			resultPosition = UnityEngine.Random.Range(0, 4);
		}

		private void InitUI()
		{
			// The third placeholder gets "?" so the answer stays hidden, for example "3 x 7 = ?".
			OperationText.text = string.Format(operationFormat, Operand1.ToString(), Operand2.ToString(), "?");

			switch(resultPosition)
			{
			case 0: 
					ResultButton0.text = ResultOK.ToString();
					ResultButton1.text = Result1.ToString();
					ResultButton2.text = Result2.ToString();
					ResultButton3.text = Result3.ToString();
					break;
			case 1: 
					ResultButton0.text = Result1.ToString();
					ResultButton1.text = ResultOK.ToString();
					ResultButton2.text = Result2.ToString();
					ResultButton3.text = Result3.ToString();
					break;
			case 2: 
					ResultButton0.text = Result1.ToString();
					ResultButton1.text = Result2.ToString();
					ResultButton2.text = ResultOK.ToString();
					ResultButton3.text = Result3.ToString();
					break;
			case 3: 
					ResultButton0.text = Result1.ToString();
					ResultButton1.text = Result2.ToString();
					ResultButton2.text = Result3.ToString();
					ResultButton3.text = ResultOK.ToString();
					break;
			}
		}
		
		public void CheckOperation(Text selectedResult)
		{
			// The button label is parsed back to an int. InitUI sets these labels only from ints.
			int selectedValue = int.Parse(selectedResult.text);
			resultOperation = selectedValue == ResultOK? true : false;
			// Must be set before Exit, or the close callback skips raising the event.
			optionSelected = true;
			// The event fires later, inside the close callback, so the log lines below run before
			// subscribers hear the result.
			Exit();

			if(selectedValue == ResultOK)
			{
				Debug.Log("[UIParentalController] OK");
			}
			else 
			{
				Debug.Log("[UIParentalController] Fail");
			}
		}
	}
}
