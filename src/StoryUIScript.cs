/*
 * Links the Fungus story flowcharts to the game's popups, coins, analytics and achievements. Story
 * commands call its public methods to spend coins on dialogue or accessories and to save branch
 * and dress choices in PlayerPrefs. Other methods later read those saved choices back into every
 * Flowchart in the scene as variables such as selectedStoryBranch and isAccessoryUnlocked. Saved
 * keys are built from GameConstants.currentStoryNumber and currentChapterNumber, so these must
 * already hold the current chapter. A static accessor exposes the instance once Start has run, and
 * two chained coroutines time the interstitial popup.
 */
using UnityEngine;
using System.Collections;
using Fungus;
using System.Collections.Generic;

public class StoryUIScript : MonoBehaviour
{

    public GameObject outofCoinsPopup;
    public GameObject rewardPopup;

    private static StoryUIScript _storyuiScript;

    public static StoryUIScript storyuiscript
    {

        get { return _storyuiScript; }
    }

    /// <summary>
    /// Refilled by FindObjectsOfType in each method that uses it, so it holds whatever Flowcharts
    /// are active at that call rather than a fixed set.
    /// </summary>
    public Flowchart[] flowchart;
    #region Unity Functions

    void OnEnable()
    {
    }

    void OnDisable()
    {
    }

    void Start()
    {
        // The instance is set in Start, not Awake, so storyuiscript returns null to anything that
        // reads it before this Start runs.
        _storyuiScript = this;

        FungusManager.Instance.gameObject.GetComponent<CameraManager>().enabled = true;
    }
    #endregion

    //PUBLIC VARIABLES

    public GameObject adPopup;

    //PUBLIC FUNCTIONS

    public void checkInterstitialonSceneChange()
    {
        // The popup and pause flag are set only when the ad helper allows an interstitial and one
        // is already loaded.
        if (RALVENIXAdHelper.shouldShowInterstitial() && GameConstants.isInterstitialLoaded)
        {
           
            RALVENIXBackButtonHelper.isPauseOn = true;
            adPopup.SetActive(true);
            // The coroutine is started by name, so this string must match the method name exactly.
            StartCoroutine("showInterstitialonSceneChange");
        }
    }

    IEnumerator showInterstitialonSceneChange()
    {
        // The popup shows for 3 seconds before the ad check runs, and the pause flag stays on for
        // 2 more seconds, about 5 seconds in all.
        yield return new WaitForSeconds(3);
        adPopup.SetActive(false);
        RALVENIXAdHelper.CheckForInterstitial();
        StartCoroutine("resumeStoryIfNoAds");
    }

    IEnumerator resumeStoryIfNoAds()
    {
        yield return new WaitForSeconds(2);
        RALVENIXBackButtonHelper.isPauseOn = false;
    }



    public void showOutofCoinsPopup()

    {
        StoryScript.storyScript.showPause("Pause");
        outofCoinsPopup.SetActive(true);
    }


    public void closeCoinsPopup()
    {
        G2WGAHelper.LogEvent("Out of Coins Popup - Close", "Tapped");
        outofCoinsPopup.SetActive(false);

    }

    public void useCoinsForDialogue()
    {
        // Subtracts the dialogue price directly from the shared coin total; the unlock flag key
        // has the form "Story3Chapter26DialogueUnlock".
        StoreConstants.totalCoins -= DynamicConstants.CoinsRequiredForDialgoue;

        
        G2WGAHelper.LogEvent(GameConstants.getStoryName()  + ": Unlock Response " + GameConstants.currentChapterNumber, "ResponseCost", DynamicConstants.CoinsRequiredForDialgoue.ToString(),1);
        

        PlayerPrefsX.SetBool("Story" + GameConstants.currentStoryNumber + "Chapter" + GameConstants.currentChapterNumber + "DialogueUnlock", true);
        UnlockAchievements();

    }
    /// <summary>
    /// Only story 3, chapter 26 awards an achievement for unlocking a response.
    /// </summary>
    public void UnlockAchievements()
    {
        if (GameConstants.currentStoryNumber == 3 && GameConstants.currentChapterNumber == 26)
        {
               GameServicesHelper.UnlockAchievements(AchievementConstants.BEST_FRIEND);
        }
    }

    /// <summary>
    /// Works like useCoinsForDialogue, plus a second analytics event that carries the scene name,
    /// but it makes no achievement check.
    /// </summary>
    public void useCoinsForDialogue2(string scenename)
    {
        StoreConstants.totalCoins -= DynamicConstants.CoinsRequiredForDialgoue;
        G2WGAHelper.LogEvent(GameConstants.getStoryName()  + ": Unlock Response " + GameConstants.currentChapterNumber, "ResponseCost", DynamicConstants.CoinsRequiredForDialgoue.ToString(),1);
        G2WGAHelper.LogEvent(GameConstants.getStoryName()  + ": Unlock Response " + GameConstants.currentChapterNumber, "Scene", scenename,1);

        PlayerPrefsX.SetBool("Story" + GameConstants.currentStoryNumber + "Chapter" + GameConstants.currentChapterNumber + "DialogueUnlock", true);

    }

    public void watchAVideoCoinsPopup()
    {
        if (GameConstants.isNetConnected())
        {
            // The rewarded video is requested only when the network check passes; otherwise the
            // call does nothing.
            RALVENIXAdHelper.ShowRewardedVideo("storymode_coins");
        }
    }


    public void branchAchievements(int value)
    {
        // The key joins story, chapter and option with no separator: story 2, chapter 7, option 1
        // gives "271". Values other than 1 and 2 are stored but not read below.
        PlayerPrefs.SetInt(GameConstants.currentStoryNumber.ToString() + GameConstants.currentChapterNumber.ToString() + value.ToString(), 1);

        {
            // An achievement needs both option 1 and option 2 to have been saved for the same
            // chapter, so it takes separate choices, and only four story and chapter pairs award
            // one.
            if (PlayerPrefs.GetInt(GameConstants.currentStoryNumber.ToString() + GameConstants.currentChapterNumber.ToString() + "1") == 1)
            {
                if (PlayerPrefs.GetInt(GameConstants.currentStoryNumber.ToString() + GameConstants.currentChapterNumber.ToString() + "2") == 1)
                {
                    if (GameConstants.currentStoryNumber == 2 && GameConstants.currentChapterNumber == 7)

                    {
                        GameServicesHelper.UnlockAchievements(AchievementConstants.EAGER_FAN);

                    }

                    if (GameConstants.currentStoryNumber == 2 && GameConstants.currentChapterNumber == 29)

                    {
                        GameServicesHelper.UnlockAchievements(AchievementConstants.INQUISITIVE_READER);

                    }

                    if (GameConstants.currentStoryNumber == 3 && GameConstants.currentChapterNumber == 9)

                    {
                        GameServicesHelper.UnlockAchievements(AchievementConstants.SUCCESSFUL_STARTUP);

                    }

                    if (GameConstants.currentStoryNumber == 4 && GameConstants.currentChapterNumber == 12)

                    {
                        GameServicesHelper.UnlockAchievements(AchievementConstants.INQUISITIVE_CHARMER);

                    }

                }

            }
        }
    }


    public void selectedBranch(int value)
    {
        Debug.Log("SELECTED BRANCH" + value + " Story" + GameConstants.currentStoryNumber + "Chapter" + GameConstants.currentChapterNumber + "storyBranch");
        G2WGAHelper.LogEvent("Parallel Tracks", GameConstants.getStoryName() + ": Level " + GameConstants.currentChapterNumber, "Option " + value, 1);

        // The choice is stored under "Story{story}Chapter{chapter}storyBranch", which
        // checkWhichBranchToTake reads back.
        PlayerPrefs.SetInt("Story" + GameConstants.currentStoryNumber + "Chapter" + GameConstants.currentChapterNumber + "storyBranch", value);
        this.branchAchievements(value);

    }

    public void checkWhichBranchToTake(int level)
    {

        this.flowchart = Flowchart.FindObjectsOfType<Flowchart>();
        Debug.Log("CHECK WHICH STORY TO TAKE" + PlayerPrefs.GetInt("Story" + GameConstants.currentStoryNumber + "Chapter" + level + "storyBranch") + " Story" + GameConstants.currentStoryNumber + "Chapter" + level + "storyBranch");

        foreach (Flowchart f in this.flowchart)
        {
            // Reads the choice for the given level rather than the current chapter, so a later
            // chapter can follow an earlier decision; an unsaved choice reads as 0.
            f.SetIntegerVariable("selectedStoryBranch", PlayerPrefs.GetInt("Story" + GameConstants.currentStoryNumber + "Chapter" + level + "storyBranch"));
        }


    }

    public void selectedDressNum(int value)
    {
        Debug.Log("SELECTED Dress Num" + value + " Story" + GameConstants.currentStoryNumber + "Chapter" + GameConstants.currentChapterNumber + "selectedDressNum");

        PlayerPrefs.SetInt("Story" + GameConstants.currentStoryNumber + "Chapter" + GameConstants.currentChapterNumber + "selectedDressNum", value);
        // Dress choices feed the same per-chapter option keys as branch choices, so picking dress
        // 1 and dress 2 can also award a branch achievement.
        this.branchAchievements(value);

    }

    public void checkDressNum(int level)
    {

        this.flowchart = Flowchart.FindObjectsOfType<Flowchart>();
        Debug.Log("CHECK selectedDress Variable value" + PlayerPrefs.GetInt("Story" + GameConstants.currentStoryNumber + "Chapter" + level + "storyBranch") + " Story" + GameConstants.currentStoryNumber + "Chapter" + level + "storyBranch");

        foreach (Flowchart f in this.flowchart)
        {
            // Reads the saved dress number for the given level, which is 0 when none was saved.
            f.SetIntegerVariable("selectedDressNum", PlayerPrefs.GetInt("Story" + GameConstants.currentStoryNumber + "Chapter" + level + "selectedDressNum"));
        }


    }

    public void useCoinsForAccessory(string name)
    {

        // Coins are spent through MiscGAScript by price name, unlike the dialogue methods, which
        // subtract from the total here.
        MiscGAScript.SpendCoinsFunction("CoinsRequiredForAccessory", "Accessories");

        
        G2WGAHelper.LogEvent(GameConstants.getStoryName()  + ": Accessory " + GameConstants.currentChapterNumber, "Accessory Cost", DynamicConstants.CoinsRequiredForAccessory.ToString(),1);

        // This key is the bare accessory name plus "Unlocked", shared across stories; the Updated
        // methods use a per-story key, and the two schemes don't read each other's flags.
        PlayerPrefsX.SetBool(name + "Unlocked", true);
        GameServicesHelper.UnlockAchievements(AchievementConstants.SENSATIONAL_STYLE);

        

    }

    public void checkIfAccessoryAlreadyUnlocked(string name)
    {

        this.flowchart = Flowchart.FindObjectsOfType<Flowchart>();

        foreach (Flowchart f in this.flowchart)
        {
            // Every Flowchart found in the scene receives the same flag.
            f.SetBooleanVariable("isAccessoryUnlocked", PlayerPrefsX.GetBool(name + "Unlocked"));
        }

        Debug.Log("INSIDE CHECK IF ACCESSORY UNLOCKED");
    }

    public void useAccessoryOrNot(bool wear, string name)
    {
        // Only the wear choice is saved; nothing in this class reads the Wear key back.
        PlayerPrefsX.SetBool(name + "Wear", wear);
        Debug.Log("INSIDE USE ACCESSORY OR NOT");

    }

    //updated method name

    public void useCoinsForAccessoryUpdated(string name)
    {

        MiscGAScript.SpendCoinsFunction("CoinsRequiredForAccessory", "Accessories");

        
        G2WGAHelper.LogEvent(GameConstants.getStoryName() + ": Accessory " + GameConstants.currentChapterNumber, "Accessory Cost", DynamicConstants.CoinsRequiredForAccessory.ToString(),1);

       

        // Prefixes "story" and the story number, so story 2 with name "Hat" gives
        // "story2HatUnlocked" and unlocks stay separate per story.
        PlayerPrefsX.SetBool("story" + GameConstants.currentStoryNumber + name + "Unlocked", true);
        GameServicesHelper.UnlockAchievements(AchievementConstants.SENSATIONAL_STYLE);

    }

    public void checkIfAccessoryAlreadyUnlockedUpdated(string name)
    {

        this.flowchart = Flowchart.FindObjectsOfType<Flowchart>();

        foreach (Flowchart f in this.flowchart)
        {
            f.SetBooleanVariable("isAccessoryUnlocked", PlayerPrefsX.GetBool("story" + GameConstants.currentStoryNumber + name + "Unlocked"));
        }

        Debug.Log("INSIDE CHECK IF ACCESSORY UNLOCKED");
    }

    public void useAccessoryOrNotUpdated(bool wear, string name)
    {

        PlayerPrefsX.SetBool("story" + GameConstants.currentStoryNumber + name + "Wear", wear);

        Debug.Log("INSIDE USE ACCESSORY OR NOT");

    }

    //public functions
    public void continueExecutionBlock(string s = "")
    {
        this.flowchart = Flowchart.FindObjectsOfType<Flowchart>();
        foreach (Flowchart f in flowchart)
        {
            Debug.Log("BLOCK NAME OUT" + f.GetName());
            // Searches only the Block components on the flowchart's own GameObject.
            foreach (Block b in f.GetComponents<Block>())
            {
                if (b.IsExecuting())
                {
                    // Points each running block at the command after its active one, so a block on
                    // command 4 continues from command 5.
                    b.JumpToCommandIndex = b.ActiveCommand.CommandIndex + 1;
                }
            }
        }
    }

}
