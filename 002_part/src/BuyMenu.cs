/*
 * Drives a two-step buy menu. In phase 0 the left scroller picks a restock: weapon ammo, health or
 * unicorn blood. In phase 1 the right scroller picks a secondary weapon. The expected order is
 * Start, then Initialize (shows the grade plate and fades in), then ShowMenu (restores the last
 * choice and enables input), then Next twice, with Prev stepping back from phase 1. The per-item
 * methods such as Crossbow read the shared phase field to decide whether to preview a restock or
 * switch the secondary weapon. They record their choice in phaseSelection and push three numbers
 * to the displays. The second Next applies the phase-0 purchase, saves it to PlayerPrefs, fades
 * out and destroys the menu.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class BuyMenu : MonoBehaviour
{
	/// <summary>
	/// Supplies the hit and kill counts, the WeaponController ammo tables, the avatar, the camera
	/// and the fader. The item methods index the ammo tables by slot: 1–8 for weapons, 10 for
	/// health and 11 for blood.
	/// </summary>
	public GameController GC;
	public MoveOMatic MoM;
	
	public GUITexture bgPlate;
	public GUIText statsText;
	public GUITexture textTop;
	
	/// <summary>
	/// Plate texture names under Resources/Plates, indexed by the id argument of ShowPlate. Unity
	/// replaces these initializer sizes with whatever the Inspector serializes.
	/// </summary>
	public string[] bgPlateNames = new string[8];
	/// <summary>
	/// LCD texture names under Resources/LCD, indexed by the rid argument of ShowPlate. The grade
	/// plates in Initialize use indices up to 23.
	/// </summary>
	public string[] lcdNames = new string[20];

	public Texture2D[] imgsLeft = new Texture2D[2];
	public Texture2D[] imgsRight = new Texture2D[5];
	
	public BuyMenuScroller leftScroller;
	public BuyMenuScroller rightScroller;
	
	/// <summary>
	/// Set true only at the end of ShowMenu, one real-time second after the camera enters menu
	/// mode.
	/// </summary>
	public bool inputOK;
	
	public ButtonProcessor nextPrevButtons;
	public Button nextButton;
	public Button prevButton;
	
	/// <summary>
	/// 0 while choosing a restock on the left scroller, 1 while choosing a weapon on the right one,
	/// and 2 once the second Next has started leaving the menu.
	/// </summary>
	public int phase;
	public int selectedItemForRestock = 4;
	
	/// <summary>
	/// Three number readouts fed by RefreshDisplay, in the order: current amount, amount added,
	/// amount after purchase.
	/// </summary>
	public DisplayNumbers[] displays = new DisplayNumbers[3];
	
	/// <summary>
	/// Index 0 holds the phase-0 choice code (1–8 for weapon ammo, 10 for health, 11 for blood),
	/// and index 1 holds the last weapon slot browsed in phase 1.
	/// </summary>
	public int[] phaseSelection = new int[2];

	public virtual void Start ()
	{
		// Health (10) is the default purchase if the player never highlights another item. -1
		// marks that no weapon has been browsed yet.
		phaseSelection[0] = 10;
		phaseSelection[1] = -1;

		
		// Looks up the two buttons by name rather than by position. If either name is missing, the
		// corresponding field keeps whatever the Inspector assigned.
		foreach(Button button in nextPrevButtons.buttonArray)
		{
			if (button.buttonName == "Prev")
				prevButton = button;
			else if (button.buttonName == "Next")
				nextButton = button;
		}
	}

	public virtual void Initialize ()
	{
		// The grade is the sum of two ratios, hit rate plus headshot-per-kill rate, so it normally
		// falls between 0 and 2. Each term is skipped when either of its counts is zero, which
		// avoids dividing by zero.
		float accuracy = 0;
		
		if(GC.numShotsFired > 0 && GC.numHits > 0)
			accuracy += (float)GC.numHits/(float)GC.numShotsFired;
		if(GC.numHeadshots > 0 && GC.numKilled > 0)
			accuracy += (float) GC.numHeadshots/(float)GC.numKilled;

		// Worked example: 80 hits from 100 shots gives 0.8, and 5 headshots from 20 kills gives
		// 0.25. The total of 1.05 passes the >= 1 test, so ShowPlate(11, 11) is used.
		if(accuracy >= 1.5f)
			ShowPlate(12, 12);
		else if(accuracy >= 1.3f)
			ShowPlate(12, 23);
		else if(accuracy >= 1)
			ShowPlate(11, 11);
		else if(accuracy >= 0.7f)
			ShowPlate(11, 22);
		else if(accuracy >= 0.4f)
			ShowPlate(10, 10);
		else
			ShowPlate(10, 21);
			
		print("Grade: ("+GC.numHits+" / "+GC.numShotsFired+") + ("+GC.numHeadshots+" / "+GC.numKilled+") = "+accuracy);

		GC.WeaponController.StartCoroutine(GC.WeaponController.SwapWeapon(true));
		GC.Fader.StartCoroutine(GC.Fader.FadeIn());
	}
	
	public virtual IEnumerator ShowMenu ()
	{		
		int lastItem = 0;
		int takeItem = 0;
		
		if (PlayerPrefs.HasKey("BuyMenuLastItem"))
			lastItem = PlayerPrefs.GetInt("BuyMenuLastItem");
		
		// Item greying is read below, so this waits frame by frame until the left scroller reports
		// ready.
		while(!leftScroller.ready)
			yield return null;
		
		// Maps the saved phase-0 code to its left-scroller item id. If that item is greyed, it
		// falls back to item 0; for example, a saved 4 selects item 9 unless item 9 is grey.
		switch(lastItem)
		{
			case(1):
				if(leftScroller.itemGrey[1] == true)
					takeItem = 0;
				else
					takeItem = 1;
				break;
			case(2):
				if(leftScroller.itemGrey[3] == true)
					takeItem = 0;
				else
					takeItem = 3;
				break;
			case(3):
				if(leftScroller.itemGrey[5] == true)
					takeItem = 0;
				else
					takeItem = 5;
				break;
			case(4):
				if(leftScroller.itemGrey[9] == true)
					takeItem = 0;
				else
					takeItem = 9;
				break;
			case(5):
				if(leftScroller.itemGrey[2] == true)
					takeItem = 0;
				else
					takeItem = 2;
				break;
			case(6):
				if(leftScroller.itemGrey[4] == true)
					takeItem = 0;
				else
					takeItem = 4;
				break;
			case(7):
				if(leftScroller.itemGrey[6] == true)
					takeItem = 0;
				else
					takeItem = 6;
				break;
			case(8):
				if(leftScroller.itemGrey[8] == true)
					takeItem = 0;
				else
					takeItem = 8;
				break;
			default:
				takeItem = 0;
				break;
		}

		leftScroller.StartCoroutine(leftScroller.FindItemWithID(takeItem));
		if(GC)
			GC.CameraController.ToggleMenuMode(true);
		// Uses real-time waiting, so the delay before input is accepted does not depend on
		// Time.timeScale.
		yield return StartCoroutine(Wait.WaitForSecRealtime(1));
		inputOK = true;
	}

	
	/// <summary>
	/// Loads the background from Plates/ and the top texture from LCD/. An empty name, or a load
	/// that returns null, leaves the current texture in place. id must be a valid index into
	/// bgPlateNames, and rid a valid index into lcdNames.
	/// </summary>
	public virtual void ShowPlate(int id, int rid)
	{
		if(bgPlateNames[id] != string.Empty)
		{	
			Texture2D newBg = null;
			newBg = (Texture2D)Resources.Load("Plates/" + bgPlateNames[id], typeof(Texture2D));
			if(newBg)	
				bgPlate.texture = newBg;
		}
		
		// A negative rid means "use the same index for both arrays", which is how the
		// single-argument overload works.
		if(rid < 0)
			rid = id;
		
		if(lcdNames[rid] != string.Empty)
		{	
			Texture2D newBg = null;
			newBg = (Texture2D)Resources.Load("LCD/" + lcdNames[rid], typeof(Texture2D));
			if(newBg)	
				textTop.texture = newBg;
		}
	}
	public virtual void ShowPlate(int id)
	{	
		ShowPlate(id, -1);
	}

	
	/// <summary>
	/// Template for the eight weapon items, which differ only in slot and plate numbers. In phase 0
	/// this previews an ammo restock for slot 1. In phase 1 it shows the total the slot will hold
	/// and equips it as the secondary weapon.
	/// </summary>
	public virtual void Crossbow()
	{	
		if(phase == 0)
		{
			ShowPlate(0);
			phaseSelection[0] = 1;
			
			int restock = GC.WeaponController.ammoRestock[1];
			int currentTotal = GC.WeaponController.ammoAmount[1] + GC.WeaponController.ammoClip[1];
			// Clamps the restock so the current total plus the restock never exceeds ammoMax.
			// Example: amount 10, clip 5, restock 20 and max 30 give a current total of 15. Since
			// 35 > 30, restock becomes 15 and the displays show 15, 15, 30.
			if(currentTotal + GC.WeaponController.ammoRestock[1] > GC.WeaponController.ammoMax[1])
			{
				restock = GC.WeaponController.ammoMax[1] - currentTotal;
				
				// When the player already holds more than max, the difference would be negative,
				// so it is floored at 0.
				if(restock < 0)
					restock = 0;
			}
			
			RefreshDisplay(currentTotal,restock,currentTotal+restock);
		}
		else
		{
			ShowPlate(5);
			phaseSelection[1] = 1;
			
			// The projected total includes the restock only if this same slot was bought in phase
			// 0. Otherwise the current amount plus clip is shown.
			if(phaseSelection[0] == 1)
			{
				int newAmount = GC.WeaponController.ammoAmount[1] + GC.WeaponController.ammoClip[1] + GC.WeaponController.ammoRestock[1];
				if(newAmount > GC.WeaponController.ammoMax[1])
					newAmount = GC.WeaponController.ammoMax[1];
				RefreshDisplay(-1,-1,newAmount);
			}
			else
				RefreshDisplay(-1,-1,GC.WeaponController.ammoAmount[1] + GC.WeaponController.ammoClip[1]);
		
			// Switching happens on browse, so the weapon equipped when Next confirms is simply the
			// last item highlighted here; Next never reads phaseSelection[1].
			if(GC)
				GC.WeaponController.ChangeSecondaryWeapon(1);
		}
	}
	 
	/// <summary>
	/// Same pattern as Crossbow for slot 2, using plates 1 and 6.
	/// </summary>
	public virtual void Bearzooka()
	{	
		if(phase == 0)
		{
			ShowPlate(1);
			phaseSelection[0] = 2;
			
			int restock = GC.WeaponController.ammoRestock[2];
			int currentTotal = GC.WeaponController.ammoAmount[2] + GC.WeaponController.ammoClip[2];
			if(currentTotal + GC.WeaponController.ammoRestock[2] > GC.WeaponController.ammoMax[2])
			{
				restock = GC.WeaponController.ammoMax[2] - currentTotal;
				
				if(restock < 0)
					restock = 0;
			}
			
			RefreshDisplay(currentTotal,restock,currentTotal+restock);
		}
		else
		{
			ShowPlate(6);
			phaseSelection[1] = 2;
			
			if(phaseSelection[0] == 2)
			{
				int newAmount = GC.WeaponController.ammoAmount[2] + GC.WeaponController.ammoClip[2] + GC.WeaponController.ammoRestock[2];
				if(newAmount > GC.WeaponController.ammoMax[2])
					newAmount = GC.WeaponController.ammoMax[2];
				RefreshDisplay(-1,-1,newAmount);
			}
			else
				RefreshDisplay(-1,-1,GC.WeaponController.ammoAmount[2] + GC.WeaponController.ammoClip[2]);
		
			if(GC)
				GC.WeaponController.ChangeSecondaryWeapon(2);
		}
	}
	 
	/// <summary>
	/// Same pattern as Crossbow for slot 3, using plates 2 and 7.
	/// </summary>
	public virtual void Swearaphone()
	{	
		if(phase == 0)
		{
			ShowPlate(2);
			phaseSelection[0] = 3;
			
			int restock = GC.WeaponController.ammoRestock[3];
			int currentTotal = GC.WeaponController.ammoAmount[3] + GC.WeaponController.ammoClip[3];
			if(currentTotal + GC.WeaponController.ammoRestock[3] > GC.WeaponController.ammoMax[3])
			{
				restock = GC.WeaponController.ammoMax[3] - currentTotal;
				
				if(restock < 0)
					restock = 0;
			}
			
			RefreshDisplay(currentTotal,restock,currentTotal+restock);
		}
		else
		{
			ShowPlate(7);
			phaseSelection[1] = 3;
		
			if(phaseSelection[0] == 3)
			{
				int newAmount = GC.WeaponController.ammoAmount[3] + GC.WeaponController.ammoClip[3] + GC.WeaponController.ammoRestock[3];
				if(newAmount > GC.WeaponController.ammoMax[3])
					newAmount = GC.WeaponController.ammoMax[3];
				RefreshDisplay(-1,-1,newAmount);
			}
			else
				RefreshDisplay(-1,-1,GC.WeaponController.ammoAmount[3] + GC.WeaponController.ammoClip[3]);
			
			if(GC)
				GC.WeaponController.ChangeSecondaryWeapon(3);
		}
	}
	 
	/// <summary>
	/// Same pattern as Crossbow for slot 4, using plates 3 and 8.
	/// </summary>
	public virtual void PotOGold()
	{	
		if(phase == 0)
		{
			ShowPlate(3);
			phaseSelection[0] = 4;
			
			int restock = GC.WeaponController.ammoRestock[4];
			int currentTotal = GC.WeaponController.ammoAmount[4] + GC.WeaponController.ammoClip[4];
			if(currentTotal + GC.WeaponController.ammoRestock[4] > GC.WeaponController.ammoMax[4])
			{
				restock = GC.WeaponController.ammoMax[4] - currentTotal;
				
				if(restock < 0)
					restock = 0;
			}
			
			RefreshDisplay(currentTotal,restock,currentTotal+restock);
		}
		else
		{
			ShowPlate(8);
			phaseSelection[1] = 4;
		
			if(phaseSelection[0] == 4)
			{
				int newAmount = GC.WeaponController.ammoAmount[4] + GC.WeaponController.ammoClip[4] + GC.WeaponController.ammoRestock[4];
				if(newAmount > GC.WeaponController.ammoMax[4])
					newAmount = GC.WeaponController.ammoMax[4];
				RefreshDisplay(-1,-1,newAmount);
			}
			else
				RefreshDisplay(-1,-1,GC.WeaponController.ammoAmount[4] + GC.WeaponController.ammoClip[4]);
			
			
			if(GC)
				GC.WeaponController.ChangeSecondaryWeapon(4);
		}
	}
	 
	
	/// <summary>
	/// Same pattern as Crossbow for slot 5, using plates 13 and 14.
	/// </summary>
	public virtual void Flamethrower()
	{
		if(phase == 0)
		{
			ShowPlate(13);
			phaseSelection[0] = 5;
			
			int restock = GC.WeaponController.ammoRestock[5];
			int currentTotal = GC.WeaponController.ammoAmount[5] + GC.WeaponController.ammoClip[5];
			if(currentTotal + GC.WeaponController.ammoRestock[5] > GC.WeaponController.ammoMax[5])
			{
				restock = GC.WeaponController.ammoMax[5] - currentTotal;
				
				if(restock < 0)
					restock = 0;
			}
			
			RefreshDisplay(currentTotal,restock,currentTotal+restock);
		}
		else
		{
			ShowPlate(14);
			phaseSelection[1] = 5;
		
			if(phaseSelection[0] == 5)
			{
				int newAmount = GC.WeaponController.ammoAmount[5] + GC.WeaponController.ammoClip[5] + GC.WeaponController.ammoRestock[5];
				if(newAmount > GC.WeaponController.ammoMax[5])
					newAmount = GC.WeaponController.ammoMax[5];
				RefreshDisplay(-1,-1,newAmount);
			}
			else
				RefreshDisplay(-1,-1,GC.WeaponController.ammoAmount[5] + GC.WeaponController.ammoClip[5]);
			
			if(GC)
				GC.WeaponController.ChangeSecondaryWeapon(5);
		}
	}
	
	/// <summary>
	/// Same pattern as Crossbow for slot 6, using plates 15 and 16.
	/// </summary>
	public virtual void Slingshot()
	{
		if(phase == 0)
		{
			ShowPlate(15);
			phaseSelection[0] = 6;
			
			int restock = GC.WeaponController.ammoRestock[6];
			int currentTotal = GC.WeaponController.ammoAmount[6] + GC.WeaponController.ammoClip[6];
			if(currentTotal + GC.WeaponController.ammoRestock[6] > GC.WeaponController.ammoMax[6])
			{
				restock = GC.WeaponController.ammoMax[6] - currentTotal;
				
				if(restock < 0)
					restock = 0;
			}
			
			RefreshDisplay(currentTotal,restock,currentTotal+restock);
		}
		else
		{
			ShowPlate(16);
			phaseSelection[1] = 6;
		
			if(phaseSelection[0] == 6)
			{
				int newAmount = GC.WeaponController.ammoAmount[6] + GC.WeaponController.ammoClip[6] + GC.WeaponController.ammoRestock[6];
				if(newAmount > GC.WeaponController.ammoMax[6])
					newAmount = GC.WeaponController.ammoMax[6];
				RefreshDisplay(-1,-1,newAmount);
			}
			else
				RefreshDisplay(-1,-1,GC.WeaponController.ammoAmount[6] + GC.WeaponController.ammoClip[6]);	
				
			if(GC)
				GC.WeaponController.ChangeSecondaryWeapon(6);
		}
	}
	
	 
	/// <summary>
	/// Same pattern as Crossbow for slot 7, using plates 17 and 18.
	/// </summary>
	public virtual void MG()
	{	
		if(phase == 0)
		{
			ShowPlate(17);
			phaseSelection[0] = 7;
			
			int restock = GC.WeaponController.ammoRestock[7];
			int currentTotal = GC.WeaponController.ammoAmount[7] + GC.WeaponController.ammoClip[7];
			if(currentTotal + GC.WeaponController.ammoRestock[7] > GC.WeaponController.ammoMax[7])
			{
				restock = GC.WeaponController.ammoMax[7] - currentTotal;
				
				if(restock < 0)
					restock = 0;
			}
			
			RefreshDisplay(currentTotal,restock,currentTotal+restock);
		}
		else
		{
			ShowPlate(18);
			phaseSelection[1] = 7;
		
			if(phaseSelection[0] == 7)
			{
				int newAmount = GC.WeaponController.ammoAmount[7] + GC.WeaponController.ammoClip[7] + GC.WeaponController.ammoRestock[7];
				if(newAmount > GC.WeaponController.ammoMax[7])
					newAmount = GC.WeaponController.ammoMax[7];
				RefreshDisplay(-1,-1,newAmount);
			}
			else
				RefreshDisplay(-1,-1,GC.WeaponController.ammoAmount[7] + GC.WeaponController.ammoClip[7]);
				
			if(GC)
				GC.WeaponController.ChangeSecondaryWeapon(7);
		}
	}
	
	/// <summary>
	/// Same pattern as Crossbow for slot 8, using plates 19 and 20.
	/// </summary>
	public virtual void Laser()
	{	
		if(phase == 0)
		{
			ShowPlate(19);
			phaseSelection[0] = 8;
			
			int restock = GC.WeaponController.ammoRestock[8];
			int currentTotal = GC.WeaponController.ammoAmount[8] + GC.WeaponController.ammoClip[8];
			if(currentTotal + GC.WeaponController.ammoRestock[8] > GC.WeaponController.ammoMax[8])
			{
				restock = GC.WeaponController.ammoMax[8] - currentTotal;
				
				if(restock < 0)
					restock = 0;
			}
			
			RefreshDisplay(currentTotal,restock,currentTotal+restock);
		}
		else
		{
			ShowPlate(20);
			phaseSelection[1] = 8;
		
			if(phaseSelection[0] == 8)
			{
				int newAmount = GC.WeaponController.ammoAmount[8] + GC.WeaponController.ammoClip[8] + GC.WeaponController.ammoRestock[8];
				if(newAmount > GC.WeaponController.ammoMax[8])
					newAmount = GC.WeaponController.ammoMax[8];
				RefreshDisplay(-1,-1,newAmount);
			}
			else
				RefreshDisplay(-1,-1,GC.WeaponController.ammoAmount[8] + GC.WeaponController.ammoClip[8]);
				
			if(GC)
				GC.WeaponController.ChangeSecondaryWeapon(8);
		}
	}
	
	 
	/// <summary>
	/// Health restock uses ammoRestock[10] as the amount and 100 as the cap, instead of an ammoMax
	/// entry.
	/// </summary>
	public virtual void Sandbags()
	{
		if(phase == 0)
		{
			ShowPlate(9);
			phaseSelection[0] = 10;
			
			int restock = GC.WeaponController.ammoRestock[10];
			int hpTotal = GC.avatar.health + GC.WeaponController.ammoRestock[10];
		
			// Example: health 80 and restock 30 give 110, so restock becomes 30 - 10 = 20 and the
			// displays show 80, 20, 100.
			if(hpTotal > 100)
				restock = GC.WeaponController.ammoRestock[10] - (hpTotal-100);
			if(restock < 0)
				restock = 0;
		
			RefreshDisplay(GC.avatar.health,restock,restock+GC.avatar.health);
		}
		else
			RefreshDisplay(-1,-1,-1);
	}
	 
	
	/// <summary>
	/// Blood restock reads its current value from ammoClip[11], not ammoAmount. It only acts in
	/// phase 0.
	/// </summary>
	public virtual void Blood()
	{	
		if(phase == 0)
		{
			ShowPlate(4);
			
			int current = GC.WeaponController.ammoClip[11];
			int afterSale = current + GC.WeaponController.ammoRestock[11];
			int restock = GC.WeaponController.ammoRestock[11];
			
			// When over the max, both the added amount and the result are trimmed. Example:
			// current 8, restock 5, max 10 gives afterSale 10 and restock 2.
			if(afterSale > GC.WeaponController.ammoMax[11])
			{
				restock = restock - (afterSale - GC.WeaponController.ammoMax[11]);
				afterSale = GC.WeaponController.ammoMax[11];
			}
			
			RefreshDisplay(GC.WeaponController.ammoClip[11],restock,afterSale);
			phaseSelection[0] = 11;
		}
	}
	
	/// <summary>
	/// The first call moves to weapon choice. The second call applies the phase-0 purchase and
	/// leaves. Once phase is 2, further calls do nothing.
	/// </summary>
	public virtual IEnumerator Next ()
	{
		if(phase == 0)
		{
			// Slides the menu from offset 0 to -0.115 over 0.2 so the right scroller comes into
			// view; Prev reverses this.
			MoM.StartCoroutine(MoM.Move(transform, 0, -0.115f, 0.2f, false));
			phase = 1;
			
			prevButton.isGrey = false;
			
			// Right-scroller item ids differ from left ones. This maps the bought ammo slot to its
			// weapon item, so slot 4 opens on item 7 and slot 5 on item 1, for example.
			if(phaseSelection[0] == 1)
				rightScroller.StartCoroutine(rightScroller.FindItemWithID(0));
			else if(phaseSelection[0] == 2)
				rightScroller.StartCoroutine(rightScroller.FindItemWithID(2));
			else if(phaseSelection[0] == 3)
				rightScroller.StartCoroutine(rightScroller.FindItemWithID(4));
			else if(phaseSelection[0] == 4)
				rightScroller.StartCoroutine(rightScroller.FindItemWithID(7));
			else if(phaseSelection[0] == 5)
				rightScroller.StartCoroutine(rightScroller.FindItemWithID(1));
			else if(phaseSelection[0] == 6)
				rightScroller.StartCoroutine(rightScroller.FindItemWithID(3));
			else if(phaseSelection[0] == 7)
				rightScroller.StartCoroutine(rightScroller.FindItemWithID(5));
			else if(phaseSelection[0] == 8)
				rightScroller.StartCoroutine(rightScroller.FindItemWithID(6));
			else
				rightScroller.StartCoroutine(rightScroller.FindItemWithID(0));
				
			nextPrevButtons.ReInitializeAll();
			
			// Both buttons' hit areas are shifted 92 left after re-initializing. Prev restores
			// only the Next button's rect, and does so explicitly.
			nextButton.activeAreaRect.x -= 92;
			prevButton.activeAreaRect.x -= 92;
			
			leftScroller.on = false;
			rightScroller.on = true;
		}
		else if(phase == 1)
		{
			// phase is set before any yield, so a repeated Next during the fade-out falls through
			// both branches and does nothing.
			phase = 2;
			
			if(phaseSelection[0] < 9)
			{
				// Adds the restock to the reserve. If reserve plus clip then exceeds max, the
				// reserve is cut to max - clip, so the clip is never reduced.
				GC.WeaponController.ammoAmount[phaseSelection[0]] += GC.WeaponController.ammoRestock[phaseSelection[0]];
				if(GC.WeaponController.ammoAmount[phaseSelection[0]] + GC.WeaponController.ammoClip[phaseSelection[0]] > GC.WeaponController.ammoMax[phaseSelection[0]])
					GC.WeaponController.ammoAmount[phaseSelection[0]] = GC.WeaponController.ammoMax[phaseSelection[0]] - GC.WeaponController.ammoClip[phaseSelection[0]];
				GC.WeaponController.RefreshDisplay();
			}
			else if(phaseSelection[0] == 10)
			{
				GC.avatar.ModifyHealthBy(GC.WeaponController.ammoRestock[10]);
				
				// ModifyHealthBy is then called with a negative difference to bring health back to
				// exactly 100.
				if(GC.avatar.health > 100)
					GC.avatar.ModifyHealthBy(100-GC.avatar.health);
			}
			else if(phaseSelection[0] == 11)
			{
				GC.avatar.AddUnicornBlood(GC.WeaponController.ammoRestock[11]);
			}

			// The stored value is the phase-0 selection, not the scroller item id. Selection 10
			// or 11 is stored as is, and ShowMenu maps it to item 0 through its default case.
			PlayerPrefs.SetInt("BuyMenuLastItem", phaseSelection[0]);
			
			
			// After the purchase, the standard weapon (slot 0) gets 9999 added ammo, the secondary
			// is reloaded, and the player switches back to the standard weapon and reloads.
			GC.WeaponController.AddAmmoToWeapon(0, 9999);
			GC.WeaponController.ReloadSecondaryWeapon();
			GC.WeaponController.SwitchToStandardWeapon();
			GC.WeaponController.StartCoroutine(GC.WeaponController.Reload());
			
			GC.CameraController.ToggleMenuMode(false);
			// The menu object is destroyed only after the fade-out coroutine completes.
			yield return GC.Fader.StartCoroutine(GC.Fader.FadeOut());
			Destroy(gameObject);
		}
	}	
	
	
	/// <summary>
	/// Returns from weapon choice to restock choice. It reverses the slide, greys Prev, restores
	/// the Next button's hit area, and re-selects the left item for the current phase-0 code.
	/// </summary>
	public virtual void Prev ()
	{
		MoM.StartCoroutine(MoM.Move(transform, -0.115f, 0, 0.2f, false));
		phase = 0;
		
		prevButton.isGrey = true;
		nextButton.activeAreaRect = new Rect(347,0,120,52);
		
		nextPrevButtons.ReInitializeAll();
		
		if(phaseSelection[0] < 0)
			leftScroller.StartCoroutine(leftScroller.FindItemWithID(1));
		// Maps phase-0 codes to left-scroller items using the same table as ShowMenu, plus 10
		// mapped to item 0 and 11 mapped to item 7.
		if(phaseSelection[0] == 1)
			leftScroller.StartCoroutine(leftScroller.FindItemWithID(1));
		else if(phaseSelection[0] == 2)
			leftScroller.StartCoroutine(leftScroller.FindItemWithID(3));
		else if(phaseSelection[0] == 3)
			leftScroller.StartCoroutine(leftScroller.FindItemWithID(5));
		else if(phaseSelection[0] == 4)
			leftScroller.StartCoroutine(leftScroller.FindItemWithID(9));
		else if(phaseSelection[0] == 5)
			leftScroller.StartCoroutine(leftScroller.FindItemWithID(2));
		else if(phaseSelection[0] == 6)
			leftScroller.StartCoroutine(leftScroller.FindItemWithID(4));
		else if(phaseSelection[0] == 7)
			leftScroller.StartCoroutine(leftScroller.FindItemWithID(6));
		else if(phaseSelection[0] == 8)
			leftScroller.StartCoroutine(leftScroller.FindItemWithID(8));
		else if(phaseSelection[0] == 10)
			leftScroller.StartCoroutine(leftScroller.FindItemWithID(0));
		else if(phaseSelection[0] == 11)
			leftScroller.StartCoroutine(leftScroller.FindItemWithID(7));
		else
			leftScroller.StartCoroutine(leftScroller.FindItemWithID(0));
		
		leftScroller.on = true;
		rightScroller.on = false;
	}
	
	

	/// <summary>
	/// Forwards the three values unchanged. Callers pass current, added and result in that order,
	/// and use -1 for fields they do not fill.
	/// </summary>
	public virtual void RefreshDisplay(int one, int two, int three)
	{
		displays[0].UpdateDisplay(one);
		displays[1].UpdateDisplay(two);
		displays[2].UpdateDisplay(three);
	}
}
