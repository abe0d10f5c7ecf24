/*
 * Picks which lock pins are bad and in what order they must be handled, and breaks the pick when
 * damage reaches its limit. Each difficulty's Set method reuses the bad pin indexes stored in
 * VariableManager, or rolls new distinct ones when a stored index is above 4. It then tags and
 * colours those pins and writes them into the chest's ExecutionOrder, filling from the last slot
 * leftward. SetOther instead reads an existing ExecutionOrder back into tags and stored indexes.
 * Start must run first, because it binds the VariableManager and the chest's ChestLockPickScript
 * that the other methods use.
 */
using System.Collections.Generic;
using UnityEngine;

public class LockManagerScript : MonoBehaviour
{
	//****************BAD PIN ORDERING SCRIPT******************
	public List<GameObject> Pins = new List<GameObject>(); //Array of all the pins (easier than vector)
	/// <summary>
	/// Entry i is the tag SetOther gives to the i-th set slot found from the right, and the count
	/// of five bounds that scan.
	/// </summary>
	public List<string> badPinText = new List<string> {"BadPin1", "BadPin2", "BadPin3", "BadPin4", "BadPin5"};
	/// <summary>
	/// Start replaces the inspector value with the object tagged VariableManager, which holds the
	/// damage counter and the stored bad pin indexes.
	/// </summary>
	public VariableManager Vman; //The info script, to save and load variables (if needed)
	public DifficultyManagerScript dMan; //The difficulty manager
	public GameObject soundSnap; //Sound file for snap where the pick breaks
	public GameObject soundPinReset; //Sound file for when the pins reset to scary positions
	public Color32 pinColor; //Color of the bad pin

	/// <summary>
	/// Assigned in Start from the chest in use; its ExecutionOrder receives the chosen pins.
	/// </summary>
	private ChestLockPickScript chestLock; //Thing that tells pins if they are good or bad. Stored here because I'm paranoid
	
	/// <summary>
	/// Each call adds one point, and Update breaks the pick once the total equals lockpickStamina.
	/// </summary>
	public void LockpickDamage () {
		Vman.lockpickDamage += 1;
	}

	private void Update()
	{
		// The test is equality, so it fires on the frame the count reaches stamina exactly; with
		// pickBreaks off, damage can rise without any effect.
		if (Vman.pickBreaks == true && Vman.lockpickDamage == Vman.lockpickStamina)
		{
			soundSnap.GetComponent<AudioSource>().Play();
			// Reset before the root is destroyed so the counter held in VariableManager starts
			// again at zero.
			Vman.lockpickDamage = 0;
			// A broken pick ends the attempt: it spends one of the chest's tries and closes the lock-pick panel and system.
			chestLock.GetComponent<ChestScript>().timesTried++;
			InventoryScript.instance.lockPickPanel.SetActive(false);
			// Destroys the whole hierarchy this script sits under, not just this object.
			Destroy(transform.root.gameObject);
		}
	}

	void Start()
    {
        GameObject gc = GameObject.FindGameObjectWithTag("VariableManager");

        Vman = gc.GetComponent<VariableManager>();

		// InventoryScript.instance.usedChest must already be set when this object starts.
		chestLock = InventoryScript.instance.usedChest.GetComponent<ChestLockPickScript>();
    }

	/// <summary>
	/// One bad pin: BadPin1 goes into the last ExecutionOrder slot, and slots 0 to 3 are not
	/// written here.
	/// </summary>
	public void SetNewbie()
	{
		Vman.needsReset = false;

		int p1 = Vman.theBadPin1;

		// A stored index above 4 marks the pin as not yet chosen; the int overload of Random.Range
		// excludes its maximum, so the new pick is 0 to 3.
		if (Vman.theBadPin1 > 4)
		{
			p1 = Random.Range(0, 4);

			Vman.theBadPin1 = p1;
			Pins[p1].tag = "BadPin1";

			Pins[p1].GetComponent<SpriteRenderer>().color = pinColor;
		}
		else if (Vman.theBadPin1 <= 4)
		{

			// Reuses the stored pin without changing Vman, so the same pin is bad again on the
			// next call.
			Pins[Vman.theBadPin1].tag = "BadPin1";
			Pins[Vman.theBadPin1].GetComponent<SpriteRenderer>().color = pinColor;
		}

		Debug.Log(p1 + " - 5th");

		// p1 starts from the stored pin, so a reused pin lands in ExecutionOrder[4] too.
		chestLock.ExecutionOrder[4] = p1;
	}

	/// <summary>
	/// Two bad pins: BadPin2 fills slot 3 and BadPin1 fills slot 4, so the higher-numbered tag
	/// comes earlier in the order.
	/// </summary>
	public void SetApprentice()
	{
		Vman.needsReset = false;

		int p1 = Vman.theBadPin1;
		int p2 = Vman.theBadPin2;

		if (Vman.theBadPin1 > 4)
		{
			p1 = Random.Range(0, 4);

			Vman.theBadPin1 = p1;
			Pins[p1].tag = "BadPin1";

			Pins[p1].GetComponent<SpriteRenderer>().color = pinColor;
		}
		else if (Vman.theBadPin1 <= 4)
		{

			Pins[Vman.theBadPin1].tag = "BadPin1";
			Pins[Vman.theBadPin1].GetComponent<SpriteRenderer>().color = pinColor;
		}

		if (Vman.theBadPin2 > 4)
		{
			// Re-rolls until it differs from p1, which holds the stored pin when one was reused.
			do
			{
				p2 = Random.Range(0, 4);
			} while (p2 == p1);

			Vman.theBadPin2 = p2;
			Pins[p2].tag = "BadPin2";

			Pins[p2].GetComponent<SpriteRenderer>().color = pinColor;
		}
		else if (Vman.theBadPin2 <= 4)
		{
			Pins[Vman.theBadPin2].tag = "BadPin2";
			Pins[Vman.theBadPin2].GetComponent<SpriteRenderer>().color = pinColor;
		}

		Debug.Log(p2 + " - 4th");
		Debug.Log(p1 + " - 5th");
		chestLock.ExecutionOrder[3] = p2;
		chestLock.ExecutionOrder[4] = p1;
	}

	/// <summary>
	/// Three bad pins in slots 2 to 4, in the order BadPin3, BadPin2, BadPin1.
	/// </summary>
	public void SetPioneer()
	{
		Vman.needsReset = false;

		int p1 = Vman.theBadPin1;
		int p2 = Vman.theBadPin2;
		int p3 = Vman.theBadPin3;

		if (Vman.theBadPin1 > 4)
		{
			p1 = Random.Range(0, 4);

			Vman.theBadPin1 = p1;
			Pins[p1].tag = "BadPin1";

			Pins[p1].GetComponent<SpriteRenderer>().color = pinColor;
		}
		else if (Vman.theBadPin1 <= 4)
		{

			Pins[Vman.theBadPin1].tag = "BadPin1";
			Pins[Vman.theBadPin1].GetComponent<SpriteRenderer>().color = pinColor;
		}

		//Pin 2
		if (Vman.theBadPin2 > 4)
		{
			do
			{
				p2 = Random.Range(0, 4);
			} while (p2 == p1);

			Vman.theBadPin2 = p2;
			Pins[p2].tag = "BadPin2";

			Pins[p2].GetComponent<SpriteRenderer>().color = pinColor;
		}
		else if (Vman.theBadPin2 <= 4)
		{
			Pins[Vman.theBadPin2].tag = "BadPin2";
			Pins[Vman.theBadPin2].GetComponent<SpriteRenderer>().color = pinColor;
		}

		//Pin 3 (dango)
		if (Vman.theBadPin3 > 4)
		{
			do
			{
				// Both earlier pins are excluded; for example, with p1 = 2 and p2 = 0 the roll
				// repeats until it gives 1 or 3.
				p3 = Random.Range(0, 4);
			} while (p3 == p1 || p3 == p2);

			Vman.theBadPin3 = p3;
			Pins[p3].tag = "BadPin3";

			Pins[p3].GetComponent<SpriteRenderer>().color = pinColor;
		}
		else if (Vman.theBadPin3 <= 4)
		{
			Pins[Vman.theBadPin3].tag = "BadPin3";
			Pins[Vman.theBadPin3].GetComponent<SpriteRenderer>().color = pinColor;
		}

		Debug.Log(p3 + " - 3rd");
		Debug.Log(p2 + " - 4th");
		Debug.Log(p1 + " - 5th");
		chestLock.ExecutionOrder[2] = p3;
		chestLock.ExecutionOrder[3] = p2;
		chestLock.ExecutionOrder[4] = p1;
	}

	/// <summary>
	/// Four bad pins in slots 1 to 4; slot 0 keeps whatever it held.
	/// </summary>
	public void SetProfessional()
	{
		Vman.needsReset = false;

		int p1 = Vman.theBadPin1;
		int p2 = Vman.theBadPin2;
		int p3 = Vman.theBadPin3;
		int p4 = Vman.theBadPin4;

		if (Vman.theBadPin1 > 4)
		{
			p1 = Random.Range(0, 4);

			Vman.theBadPin1 = p1;
			Pins[p1].tag = "BadPin1";

			Pins[p1].GetComponent<SpriteRenderer>().color = pinColor;
		}
		else if (Vman.theBadPin1 <= 4)
		{

			Pins[Vman.theBadPin1].tag = "BadPin1";
			Pins[Vman.theBadPin1].GetComponent<SpriteRenderer>().color = pinColor;
		}

		//Pin 2
		if (Vman.theBadPin2 > 4)
		{
			do
			{
				p2 = Random.Range(0, 4);
			} while (p2 == p1);

			Vman.theBadPin2 = p2;
			Pins[p2].tag = "BadPin2";

			Pins[p2].GetComponent<SpriteRenderer>().color = pinColor;
		}
		else if (Vman.theBadPin2 <= 4)
		{
			Pins[Vman.theBadPin2].tag = "BadPin2";
			Pins[Vman.theBadPin2].GetComponent<SpriteRenderer>().color = pinColor;
		}

		//Pin 3 (dango)
		if (Vman.theBadPin3 > 4)
		{
			do
			{
				p3 = Random.Range(0, 4);
			} while (p3 == p1 || p3 == p2);

			Vman.theBadPin3 = p3;
			Pins[p3].tag = "BadPin3";

			Pins[p3].GetComponent<SpriteRenderer>().color = pinColor;
		}
		else if (Vman.theBadPin3 <= 4)
		{
			Pins[Vman.theBadPin3].tag = "BadPin3";
			Pins[Vman.theBadPin3].GetComponent<SpriteRenderer>().color = pinColor;
		}

		if (Vman.theBadPin4 > 4)
		{
			do
			{
				// When p1 to p3 were all rolled fresh, they are three distinct values in 0 to 3,
				// so this loop settles on the one that is left; for example, 0, 1 and 3 leave 2.
				p4 = Random.Range(0, 4);
			} while (p4 == p1 || p4 == p2 || p4 == p3);

			Vman.theBadPin4 = p4;
			Pins[p4].tag = "BadPin4";

			Pins[p4].GetComponent<SpriteRenderer>().color = pinColor;
		}
		else if (Vman.theBadPin4 <= 4)
		{
			Pins[Vman.theBadPin4].tag = "BadPin4";
			Pins[Vman.theBadPin4].GetComponent<SpriteRenderer>().color = pinColor;
		}

		Debug.Log(p4 + " - 2nd");
		Debug.Log(p3 + " - 3rd");
		Debug.Log(p2 + " - 4th");
		Debug.Log(p1 + " - 5th");
		chestLock.ExecutionOrder[1] = p4;
		chestLock.ExecutionOrder[2] = p3;
		chestLock.ExecutionOrder[3] = p2;
		chestLock.ExecutionOrder[4] = p1;
	}

	/// <summary>
	/// All five slots get a bad pin, with BadPin5 first and BadPin1 last.
	/// </summary>
	public void SetMaster()
	{
		Vman.needsReset = false;

		int p1 = Vman.theBadPin1;
		int p2 = Vman.theBadPin2;
		int p3 = Vman.theBadPin3;
		int p4 = Vman.theBadPin4;
		int p5 = Vman.theBadPin5;

		if (Vman.theBadPin1 > 4)
		{
			p1 = Random.Range(0, 4);

			Vman.theBadPin1 = p1;
			Pins[p1].tag = "BadPin1";

			Pins[p1].GetComponent<SpriteRenderer>().color = pinColor;
		}
		else if (Vman.theBadPin1 <= 4)
		{
			Pins[Vman.theBadPin1].tag = "BadPin1";
			Pins[Vman.theBadPin1].GetComponent<SpriteRenderer>().color = pinColor;
		}

		//Pin 2
		if (Vman.theBadPin2 > 4)
		{
			do
			{
				p2 = Random.Range(0, 4);
			} while (p2 == p1);

			Vman.theBadPin2 = p2;
			Pins[p2].tag = "BadPin2";

			Pins[p2].GetComponent<SpriteRenderer>().color = pinColor;
		}
		else if (Vman.theBadPin2 <= 4)
		{
			Pins[Vman.theBadPin2].tag = "BadPin2";
			Pins[Vman.theBadPin2].GetComponent<SpriteRenderer>().color = pinColor;
		}

		//Pin 3 (dango)
		if (Vman.theBadPin3 > 4)
		{
			do
			{
				p3 = Random.Range(0, 4);
			} while (p3 == p1 || p3 == p2);

			Vman.theBadPin3 = p3;
			Pins[p3].tag = "BadPin3";

			Pins[p3].GetComponent<SpriteRenderer>().color = pinColor;
		}
		else if (Vman.theBadPin3 <= 4)
		{
			Pins[Vman.theBadPin3].tag = "BadPin3";
			Pins[Vman.theBadPin3].GetComponent<SpriteRenderer>().color = pinColor;
		}

		if (Vman.theBadPin4 > 4)
		{
			do
			{
				p4 = Random.Range(0, 4);
			} while (p4 == p1 || p4 == p2 || p4 == p3);

			Vman.theBadPin4 = p4;
			Pins[p4].tag = "BadPin4";

			Pins[p4].GetComponent<SpriteRenderer>().color = pinColor;
		}
		else if (Vman.theBadPin4 <= 4)
		{
			Pins[Vman.theBadPin4].tag = "BadPin4";
			Pins[Vman.theBadPin4].GetComponent<SpriteRenderer>().color = pinColor;
		}

		if (Vman.theBadPin5 > 4)
		{
			do
			{
				// Only this roll can reach pin 4; if p1 to p4 were all rolled fresh, they already
				// cover 0 to 3, so p5 comes out as 4.
				p5 = Random.Range(0, 5);
			} while (p5 == p1 || p5 == p2 || p5 == p3 || p5 == p4);

			Vman.theBadPin5 = p5;
			Pins[p5].tag = "BadPin5";

			Pins[p5].GetComponent<SpriteRenderer>().color = pinColor;
		}
		else if (Vman.theBadPin5 <= 4)
		{
			Pins[Vman.theBadPin5].tag = "BadPin5";
			Pins[Vman.theBadPin5].GetComponent<SpriteRenderer>().color = pinColor;
		}

		Debug.Log(p5 + " - 1st");
		Debug.Log(p4 + " - 2nd");
		Debug.Log(p3 + " - 3rd");
		Debug.Log(p2 + " - 4th");
		Debug.Log(p1 + " - 5th");

		chestLock.ExecutionOrder[0] = p5;//dango
		chestLock.ExecutionOrder[1] = p4;
		chestLock.ExecutionOrder[2] = p3;
		chestLock.ExecutionOrder[3] = p2;
		chestLock.ExecutionOrder[4] = p1;
	}

	/// <summary>
	/// Rebuilds tags and stored indexes from an ExecutionOrder already on the chest instead of
	/// rolling new ones. Unlike the other Set methods, it leaves needsReset untouched.
	/// </summary>
	public void SetOther()
	{
		//Starting from the right, every set slot of the order gets the next bad pin tag

		int i = 0;
		
		for (int slot = badPinText.Count - 1; slot >= 0; slot--)
        {
            // A slot value of 5 counts as empty. For example, ExecutionOrder {5, 5, 2, 0, 3} makes
            // pin 3 BadPin1, pin 0 BadPin2 and pin 2 BadPin3, while theBadPin4 and theBadPin5 keep
            // their old values.
            if (chestLock.ExecutionOrder[slot] != 5)
            {
                chestLock.lockPins[chestLock.ExecutionOrder[slot]].tag = badPinText[i];
                chestLock.lockPins[chestLock.ExecutionOrder[slot]].GetComponent<SpriteRenderer>().color = pinColor;

                if (i == 0)
                {
                    Vman.theBadPin1 = chestLock.ExecutionOrder[slot];
                }
                else if (i == 1)
                {
                    Vman.theBadPin2 = chestLock.ExecutionOrder[slot];
                }
                else if (i == 2)
                {
                    Vman.theBadPin3 = chestLock.ExecutionOrder[slot];
                }
                else if (i == 3)
                {
                    Vman.theBadPin4 = chestLock.ExecutionOrder[slot];
                }
                else
                {
                    // Reached only for i = 4, since there are at most five slots.
                    Vman.theBadPin5 = chestLock.ExecutionOrder[slot];
                }

                i++;
            }
        }

		// Runs after the tagging loop so that only pins still untagged become GoodPin; a pin
		// carrying any other tag keeps it.
		foreach (GameObject g in chestLock.lockPins)
        {
            if (g.tag == "Untagged")
            {
                g.tag = "GoodPin";
            }
        }
    }
}
