/*
 * Holds the player's item, ritual and sigil lists as string arrays, draws the matching HUD
 * textures, and keeps everything across scene loads through PlayerPrefs. Start clears the lists,
 * then LoadAll rebuilds them from comma-joined strings that the Save methods wrote in OnDestroy;
 * OnApplicationQuit sets a Quitting flag that makes OnDestroy skip that save. Each frame Update
 * reads input: the use button runs ProcessInput, which spawns a taker or action object or fires
 * the rifle, while the scroll and ritual keys move the selected indices and refresh the HUD. Other
 * objects change the lists through AddInventory, AddRitual, AddSigil and the ending and level
 * setters.
 */
using System;

using UnityEngine;

using UnityScript.Lang;

using Array = UnityScript.Lang.Array;

[Serializable]
public class InventoryScript : MonoBehaviour
{
    public Rigidbody taker;

    public Rigidbody acter;

    public GUITexture inventoryGraphic;

    public GUITexture ritualGraphic;

    public AudioClip rifleFireSound;

    public GameObject typhoon;

    public AudioClip typhoonFireSound;

    // array describes the inventory
    private Array inventory;

    // array describes the rituals
    private Array rituals;

    // array describes the sigils
    private Array sigils;

    // Inventory Index to cycle thru
    private int inventoryIndex;

    // Quantity of items in inventory
    private int inventorySize;

    // Ritual  index to cycle thru
    private int ritualIndex;

    // Quantity of items in rituals 
    private int ritualSize;

    // used to set endings
    private string endingType;

    // used to determine what level to load next
    private string nextLevel;

    // used to determine what level to load previous
    private string prevLevel;

    // reload time is 0.5 seconds
    private float reloadTime;

    // lastshot time will determine when a player can shoot
    private float lastShot;

    // vars for the line renderer
    private float removeLineTime;

    /// <summary>
    /// Seconds left before the rifle's LineRenderer is destroyed; Update counts it down only while
    /// it is positive.
    /// </summary>
    private float removeLine;

    private GameObject cameraObject;

    public InventoryScript()
    {
        this.reloadTime = 0.5F;
        // Starting far in the past lets the first use press pass the reload check in Update at
        // once.
        this.lastShot = -10.0F;
        this.removeLineTime = 0.25F;
        this.inventory = new Array();
        this.rituals = new Array();
        this.sigils = new Array();
    }

    // Use this for initialization
    public virtual void Start()
    {
        this.cameraObject = GameObject.Find("Main Camera");
        // The lists must be emptied before LoadAll because each Load method appends with push
        // rather than replacing.
        this.InitializeInventory();
        this.LoadAll();

        // Before the Finale, Ending and Dream scenes the bag is cut back to only the taker, while
        // rituals, sigils and level names are kept.
        if (this.nextLevel.Equals("Finale") ||
            this.nextLevel.Equals("Ending") || this.nextLevel.Equals("Dream"))
        {
            this.ResetInventory();
        }
    }

    public virtual void InitializeInventory()
    {
        // Clearing the Quitting flag turns the save in OnDestroy back on after a session that
        // ended through OnApplicationQuit.
        PlayerPrefs.SetString("Quitting", string.Empty);
        this.inventoryIndex = 0;
        this.inventorySize = 0;
        this.ritualIndex = 0;
        this.ritualSize = 0;

        // zero out the bag and rituals
        this.inventory.clear();
        this.rituals.clear();
        this.sigils.clear();
        this.endingType = string.Empty;
    }

    public virtual void ResetInventory()
    {
        // Only the item list is reset here, and the HUD is refreshed because the selected slot
        // changed.
        this.inventory.clear();

        // Clean start - only the taker
        this.inventory.push("taker");
        this.inventoryIndex = 0;
        this.inventorySize = 1;
        this.SetInventoryGraphic();
    }

    public virtual void LoadAll()
    {
        this.LoadInventory();
        this.LoadRituals();
        this.LoadSigils();
        this.LoadEnding();
        this.LoadNextLevel();
        this.LoadPrevLevel();
    }

    public virtual void NewGame()
    {
        // After the wipe, each Load method reads empty strings and uses its default: a taker-only
        // bag, a single none ritual, no sigils, and empty ending and level names.
        PlayerPrefs.DeleteAll();
        this.InitializeInventory();
        this.LoadAll();
    }

    public virtual void OnDestroy()
    {
        // The save runs whenever this object is destroyed by a scene change, but at exit
        // OnApplicationQuit runs first, so quitting keeps the last scene-change save.
        if (PlayerPrefs.GetString("Quitting") == string.Empty)
        {
            this.SaveInventory();
            this.SaveRituals();
            this.SaveSigils();
            this.SaveEnding();
            this.SaveNextLevel();
            this.SavePrevLevel();
        }
    }

    public virtual void OnApplicationQuit()
    {
        PlayerPrefs.SetString("Quitting", "Yes");
    }

    // =================
    // Save/Load Methods
    public virtual void SaveInventory()
    {
        var list = string.Empty;
        // Joins slots 0 to inventorySize-1 with commas, so taker and barnettRifle become
        // "taker,barnettRifle"; no comma is added after the last array element.
        for (var i = 0; i < this.inventorySize; i++)
        {
            list += this.inventory[i];
            if (i != this.inventory.length - 1)
            {
                list += ",";
            }
        }

        // Item names must not contain commas, because LoadInventory splits the saved string on
        // them.
        PlayerPrefs.SetString("Inventory", list);
        PlayerPrefs.SetInt("InventoryIndex", this.inventoryIndex);
    }

    public virtual void LoadInventory()
    {
        var inv = PlayerPrefs.GetString("Inventory");

        // A missing or empty key falls back to a taker-only bag; otherwise each comma-separated
        // name becomes one slot and the saved selection is restored.
        if (inv != string.Empty)
        {
            var invArray = inv.Split(',');

            for (var i = 0; i < invArray.Length; i++)
            {
                this.inventory.push(invArray[i]);
                this.inventorySize++;
            }

            this.inventoryIndex = PlayerPrefs.GetInt("InventoryIndex");
        }
        else
        {
            this.inventory.push("taker");
            this.inventoryIndex = 0;
            this.inventorySize = 1;
        }

        this.SetInventoryGraphic();
    }

    public virtual void SaveRituals()
    {
        // Uses the same format as the inventory; the none placeholder in slot 0 is saved too, so
        // it returns on load without being added a second time.
        var list = string.Empty;
        for (var i = 0; i < this.ritualSize; i++)
        {
            list += this.rituals[i];
            if (i != this.rituals.length - 1)
            {
                list += ",";
            }
        }

        PlayerPrefs.SetString("Rituals", list);
        PlayerPrefs.SetInt("RitualsIndex", this.ritualIndex);
    }

    public virtual void LoadRituals()
    {
        var rit = PlayerPrefs.GetString("Rituals");

        if (rit != string.Empty)
        {
            var ritArray = rit.Split(',');

            for (var i = 0; i < ritArray.Length; i++)
            {
                this.rituals.push(ritArray[i]);
                this.ritualSize++;
            }

            this.ritualIndex = PlayerPrefs.GetInt("RitualsIndex");
        }
        else
        {
            // On a fresh start slot 0 holds the placeholder none, so picked-up rituals start at
            // slot 1 and the number keys 1 to 4 reach them directly.
            this.rituals.push("none");
            this.ritualIndex = 0;
            this.ritualSize = 1;
        }

        this.SetRitualGraphic();
    }

    public virtual void SaveSigils()
    {
        var list = string.Empty;
        // Sigils have no size counter or selection index; the array length is used throughout.
        for (var i = 0; i < this.sigils.length; i++)
        {
            list += this.sigils[i];
            if (i != this.sigils.length - 1)
            {
                list += ",";
            }
        }

        PlayerPrefs.SetString("Sigils", list);
    }

    public virtual void LoadSigils()
    {
        var sig = PlayerPrefs.GetString("Sigils");

        // With nothing saved, the sigil HUD textures are left unchanged.
        if (sig != string.Empty)
        {
            var sigArray = sig.Split(',');

            for (var i = 0; i < sigArray.Length; i++)
            {
                this.sigils.push(sigArray[i]);
            }

            this.SetSigilGraphics();
        }
    }

    public virtual void SaveEnding()
    {
        PlayerPrefs.SetString("Ending", this.endingType);
    }

    public virtual void LoadEnding()
    {
        this.endingType = PlayerPrefs.GetString("Ending");
    }

    public virtual void SaveNextLevel()
    {
        PlayerPrefs.SetString("NextLevel", this.nextLevel);
    }

    public virtual void LoadNextLevel()
    {
        this.nextLevel = PlayerPrefs.GetString("NextLevel");
    }

    public virtual void SavePrevLevel()
    {
        PlayerPrefs.SetString("PrevLevel", this.prevLevel);
    }

    public virtual void LoadPrevLevel()
    {
        this.prevLevel = PlayerPrefs.GetString("PrevLevel");
    }

    // Update is called once per frame
    public virtual void Update()
    {
        // Every use action, not only the rifle, is rate-limited: with the 0.5 s reload, a press at
        // 3.0 s blocks further presses until after 3.5 s.
        if (Input.GetButtonDown("Action/Use Item") &&
            Time.time > this.reloadTime + this.lastShot)
        {
            this.ProcessInput();
            this.lastShot = Time.time;
        }

        // if there is a line in the scene for visualizing weapons, remove it
        if (this.removeLine > 0)
        {
            this.removeLine -= Time.deltaTime;
            // The countdown stops once it reaches zero, so the LineRenderer is destroyed once per
            // shot.
            if (this.removeLine <= 0)
            {
                Destroy(this.GetComponent("LineRenderer"));
            }
        }

        if (Input.GetAxis("Inventory Mouse Scroll") > 0 ||
            Input.GetButtonDown("Inventory Scroll Forward"))
        {
            // Wraps forward: with three items, index 2 advances to 3 and resets to 0.
            this.inventoryIndex++;

            // cycle back to the beginning
            if (this.inventoryIndex > this.inventorySize - 1)
            {
                this.inventoryIndex = 0;
            }

            this.SetInventoryGraphic();
        }

        if (Input.GetAxis("Inventory Mouse Scroll") < 0 ||
            Input.GetButtonDown("Inventory Scroll Backward"))
        {
            // Wraps backward: index 0 becomes -1 and jumps to the last slot, inventorySize-1.
            this.inventoryIndex--;
            if (this.inventoryIndex < 0) // reverse to the end
            {
                this.inventoryIndex = this.inventorySize - 1;
            }

            this.SetInventoryGraphic();
        }

        // Each number key selects that ritual slot only if it exists; key 3 needs a ritualSize of
        // at least 4 because counting starts at slot 0. Only one number key is handled per frame.
        if (Input.GetKeyDown("1"))
        {
            if (this.ritualSize > 1)
            {
                this.ritualIndex = 1;
                this.SetRitualGraphic();
            }
        }
        else if (Input.GetKeyDown("2"))
        {
            if (this.ritualSize > 2)
            {
                this.ritualIndex = 2;
                this.SetRitualGraphic();
            }
        }
        else if (Input.GetKeyDown("3"))
        {
            if (this.ritualSize > 3)
            {
                this.ritualIndex = 3;
                this.SetRitualGraphic();
            }
        }
        else if (Input.GetKeyDown("4"))
        {
            if (this.ritualSize > 4)
            {
                this.ritualIndex = 4;
                this.SetRitualGraphic();
            }
        }

        if (Input.GetButtonDown("Select Ritual"))
        {
            // Cycling passes through slot 0 as well, and that slot shows no graphic when it holds
            // none.
            this.ritualIndex++;

            // cycle back to the beginning
            if (this.ritualIndex > this.ritualSize - 1)
            {
                this.ritualIndex = 0;
            }

            this.SetRitualGraphic();
        }

        if (Input.GetButtonDown("Perform Ritual"))
        {
            // Unlike the use button, rituals have no cooldown here, and any cost check is left to
            // the ritual methods.
            this.PerformRitual();
        }
    }

    public virtual void OnGUI()
    {
        // Draws a 9-pixel crosshair centred on the screen only while the charged rifle is
        // selected; on a 1920x1080 screen it lands at (955, 535). The texture is loaded from
        // Resources on every GUI call.
        if ((string) this.inventory[this.inventoryIndex] == "chargedRifle")
        {
            GUI.DrawTexture
                (new Rect
                    ((Screen.width - 9) / 2, (Screen.height - 9) / 2, 9, 9),
                    Resources.Load("crosshair") as Texture);
        }
    }

    public virtual void SetInventoryGraphic()
    {
        var curItem = (string) this.inventory[this.inventoryIndex];

        // Null test to avoid error on NextLevel scene
        if (this.inventoryGraphic != null)
        {
            // The taker has no HUD icon; any other item name is also used as the Resources path of
            // its icon.
            if (curItem == "taker")
            {
                this.inventoryGraphic.texture = null;
            }
            else
            {
                this.inventoryGraphic.texture =
                    Resources.Load(curItem) as Texture;
            }
        }
    }

    public virtual void SetRitualGraphic()
    {
        var curItem = (string) this.rituals[this.ritualIndex];

        // Null test to avoid error on NextLevel scene
        if (this.ritualGraphic != null)
        {
            // The none placeholder clears the icon; any other ritual name is also used as the
            // Resources path of its texture.
            if (curItem == "none")
            {
                this.ritualGraphic.texture = null;
            }
            else
            {
                this.ritualGraphic.texture =
                    Resources.Load(curItem) as Texture;
            }
        }
    }

    // need to do do the weird type coercion stuff because of the way this function is called 
    // iteratinvg over the array
    public virtual void SetSigilGraphics()
    {
        var x = 0;
        while (x < this.sigils.length)
        {
            var item = (string) this.sigils[x];
            // The sigil at position x fills the scene object named Sigil plus x+1, so the third
            // sigil goes to Sigil3; missing objects are skipped.
            var sigImg = GameObject.Find("Sigil" + (x + 1));
            if (sigImg != null)
            {
                var sig =
                    (GUITexture) sigImg.GetComponent(typeof (GUITexture));
                sig.texture = Resources.Load(item) as Texture;
            }

            x++;
        }
    }

    // =================
    // Inventory Methods
    // When you get an item, it goes into the next open slot, and that gets selected
    // Character starts with taker
    public virtual void AddInventory(string itemName)
    {
        // The new item is appended and selected: with two items it lands at index 2 and
        // inventorySize becomes 3.
        this.inventory.push(itemName);
        this.inventoryIndex = this.inventorySize;
        this.inventorySize++;
        this.SetInventoryGraphic();
    }

    // if you pick up a ritual then this happens. Will not change slots
    public virtual void ChangeInventory(string itemName)
    {
        // Overwrites the selected slot in place, so size and index stay the same.
        this.inventory[this.inventoryIndex] = itemName;
        this.SetInventoryGraphic();
    }

    // removes the current inventory item
    public virtual void RemoveFromInventory()
    {
        // move all the contents of the array back one
        for (var i = this.inventoryIndex; i < this.inventorySize - 1; i++)
        {
            // Shifting left closes the gap at the selected slot: removing index 1 from taker, a, b
            // leaves taker, b.
            this.inventory[i] = this.inventory[i + 1];
        }

        this.inventorySize--;
        this.inventory.RemoveAt(this.inventorySize);
        // Selection goes back to slot 0 rather than staying near the removed item.
        this.inventoryIndex = 0;
        this.SetInventoryGraphic();
    }

    // =============
    // Rituals
    // =============
    public virtual void AddRitual(string itemName)
    {
        // Like AddInventory, the new ritual is appended and becomes the selected one.
        this.rituals.push(itemName);
        this.ritualIndex = this.ritualSize;
        this.ritualSize++;
        this.SetRitualGraphic();
    }

    public virtual void PerformRitual()
    {
        // Any other name, including the none placeholder, does nothing.
        var performRitual = (string) this.rituals[this.ritualIndex];
        if (performRitual == "davidRitual")
        {
            this.Stoneskin();
        }
        else if (performRitual == "wormRitual")
        {
            this.Energize();
        }
        else if (performRitual == "medusaRitual")
        {
            this.TimeStop();
        }
        else if (performRitual == "pikemanRitual")
        {
            this.Typhoon();
        }
    }

    // ===========================
    // Team Sigil Methods
    public virtual void AddSigil(string itemName)
    {
        this.sigils.push(itemName);
        this.SetSigilGraphics();

        // check if we have all of the stuff
        if (this.sigils.length >= 5)
        {
            // Reaching five sigils sets this ending and overwrites any ending chosen earlier.
            this.endingType = "sixSigils";
        }
    }

    // =============
    // Events
    // =================
    public virtual object GetCurrentInventoryItem()
    {
        // Returns the raw array element, so callers must cast it to string.
        return this.inventory[this.inventoryIndex];
    }

    public virtual void ProcessInput()
    {
        var currentItem = (string) this.inventory[this.inventoryIndex];

        // The taker is the default action; an item that is neither the taker nor the charged rifle
        // is handed to a new acter object by name.
        if (currentItem == "taker")
        {
            this.CreateTaker();
        }
        else if (currentItem == "chargedRifle")
        {
            this.FireRifle();
        }
        else
        {
            this.CreateAction(currentItem);
        }
    }

    // ==================
    // ITEM ACTIONS
    public virtual void CreateAction(string currentItem)
    {
        // The spawned object is parented at local offset (1.5, 2.5, 0) so it follows the holder,
        // gets the item name through SetActionType, and ignores the root collider so it does not
        // collide with whoever spawned it.
        var boomBoom = (Rigidbody) Instantiate
            (this.acter, this.transform.position, this.transform.rotation);
        boomBoom.transform.parent = this.transform;
        boomBoom.transform.localPosition = new Vector3(1.5F, 2.5F, 0);
        boomBoom.gameObject.SendMessage("SetActionType", currentItem);
        Physics.IgnoreCollision
            (boomBoom.collider, this.transform.root.collider);
    }

    public virtual void CreateTaker()
    {
        // Same placement and collision rule as CreateAction, but no action type is sent.
        var boomBoom = (Rigidbody) Instantiate
            (this.taker, this.transform.position, this.transform.rotation);
        boomBoom.transform.parent = this.transform;
        boomBoom.transform.localPosition = new Vector3(1.5F, 2.5F, 0);
        Physics.IgnoreCollision
            (boomBoom.collider, this.transform.root.collider);
    }

    public virtual void Stoneskin()
    {
        var player = GameObject.Find("Player");

        // check player's ritual points -- make sure they can actually use this ritual
        var stats =
            (FPSWalker)player.GetComponent(typeof (FPSWalker));
        // Stoneskin needs at least 50 ritual points; this method only checks the points and sends
        // the request to the player.
        if (!(stats.GetRitualPoints() < 50))
        {
            player.SendMessage("Stoneskin");
        }
    }

    public virtual void Energize()
    {
        var player = GameObject.Find("Player");
        // Unlike Stoneskin and Typhoon, no ritual-point check is made here before the message is
        // sent.
        player.SendMessage("Energize");
    }

    public virtual void TimeStop()
    {
        var player = GameObject.Find("Player");
        player.SendMessage("TimeStop");
    }

    public virtual void Typhoon()
    {
        var player = GameObject.Find("Player");
        var stats =
            (FPSWalker)player.GetComponent(typeof (FPSWalker));
        // Typhoon needs at least 25 ritual points; below that, nothing is spawned and no sound
        // plays.
        if (!(stats.GetRitualPoints() < 25))
        {
            var cameraObj = GameObject.Find("Main Camera");
            if (this.typhoonFireSound != null)
            {
                cameraObj.SendMessage("PlaySound", this.typhoonFireSound);
            }

            // The typhoon prefab appears just below the camera, with this object's rotation.
            Instantiate
                (this.typhoon,
                    cameraObj.transform.position +
                    new Vector3(0, -0.01F, 0), this.transform.rotation);
            player.SendMessage("Typhoon");
        }
    }

    public virtual void ChargeRifle()
    {
        // Removes whichever item is selected and appends chargedRifle as the new selection, so the
        // item moves to the end of the bag.
        this.RemoveFromInventory();
        this.AddInventory("chargedRifle");
    }

    public virtual void FireRifle()
    {
        // Swapping back to barnettRifle means each charge allows one shot.
        this.RemoveFromInventory();
        this.AddInventory("barnettRifle");

        // play the sound
        if (this.rifleFireSound != null)
        {
            this.gameObject.SendMessageUpwards
                ("PlaySound", this.rifleFireSound);
        }

        // this in scene line will self destruct
        var l =
            (LineRenderer)this.gameObject.AddComponent("LineRenderer");
        // The visible line runs from just below the camera to 100 units ahead, matching the
        // raycast range.
        l.material = new Material(Shader.Find("Unlit/Texture"));
        l.SetColors(Color.yellow, Color.yellow);
        l.SetWidth(0.01F, 0.01F);
        l.SetVertexCount(2);
        l.SetPosition
            (0, this.cameraObject.transform.position +
                new Vector3(0, -0.01F, 0));
        l.SetPosition
            (1, this.cameraObject.transform.position +
                new Vector3(0, -0.01F, 0) +
                this.cameraObject.transform.forward * 100);

        // RAY TIME --- Basically this is a raycast shot. We'll handle it this way, but 
        // realistically the rifle projhectile should:
        // 1) spawn a slightly oscillated bullet at speed
        // 2) stretch itself out via collision with any object
        // 3) dont call rays in games like these, call projectiles in code
        var hit = new RaycastHit();

        // Only an object with a DamageTaker component is hit, for 9999 damage; if the first thing
        // hit lacks one, such as a wall, the shot does nothing.
        if (Physics.Raycast
            (
                this.cameraObject.transform.position,
                this.cameraObject.transform.forward, out hit, 100) &&
            hit.collider.gameObject.GetComponent
                (typeof (DamageTaker)) != null)
        {
            hit.collider.gameObject.SendMessage("ApplyDamage", 9999F);
        }

        // END RAY TIME
        this.removeLine = this.removeLineTime;
    }

    // =============
    // Endings
    // =================
    public virtual void BadEnding()
    {
        // Ending setters overwrite each other, so the last one called wins, and OnDestroy saves
        // it.
        this.endingType = "bad";
    }

    public virtual void AlternateEnding()
    {
        this.endingType = "alternate";
    }

    public virtual string GetEndingType()
    {
        return this.endingType;
    }

    //==============
    // Ladder logic
    public virtual string GetNextLevel()
    {
        // The next and previous level names are saved in OnDestroy and reloaded in Start, which
        // carries them across scene loads.
        return this.nextLevel;
    }

    public virtual void SetNextLevel(string lvl)
    {
        this.nextLevel = lvl;
    }

    public virtual string GetPrevLevel()
    {
        return this.prevLevel;
    }

    public virtual void SetPrevLevel(string lvl)
    {
        this.prevLevel = lvl;
    }
}
