/*
 * Sits on a character's sprite part and swaps its sprite when a "WearDress" or
 * "WearPurchasedDress" message arrives whose text contains characterName, ignoring case. WearDress
 * loads the named sprite directly. The purchased variant picks the right or left version from the
 * bought flags and isCheap, and otherwise falls back to the story's default dress for the selected
 * character. Sprites come from image bytes in a TextAsset when one exists under the name,
 * otherwise from a Sprite resource.
 */
using UnityEngine;
using UnityEngine.UI;
using Fungus;
using UnityEngine.SceneManagement;

public class LevelDressScript : MonoBehaviour {

	public bool canWear = false;

	public string characterName = string.Empty;
	public string dressName = string.Empty;

	public string purhcasedDressName  = string.Empty;

	Sprite builtSprite;

	/// <summary>
	/// Listeners added here are removed in OnDisable, so inactive parts do not react to messages.
	/// </summary>
	void OnEnable() {
		Messenger.AddListener<string>("WearDress", WearDress);
		Messenger.MarkAsPermanent("WearDress");
		Messenger.AddListener<string>("WearPurchasedDress", wearPurchasedDress);
		Messenger.MarkAsPermanent("WearPurchasedDress");
	}

	void OnDisable() {
		Messenger.RemoveListener<string>("WearDress", WearDress);
		Messenger.RemoveListener<string>("WearPurchasedDress", wearPurchasedDress);
	}

	void wearLevelDress() {
		GetComponent<SpriteRenderer>().sprite = GetSpriteFromResourcesNew(dressName);
	}

	void wearPurchasedLevelDress() {
		// The right version needs it bought and isCheap false; the left version needs it bought
		// and isCheap true. Example: left bought with isCheap true shows the "left" sprite.
		if(PlayerPrefs.GetInt(dressName+"right")==1 && !PlayerPrefsX.GetBool("isCheap")){
			GetComponent<SpriteRenderer>().sprite = GetSpriteFromResourcesNew(dressName+"right");
		}
		else if(PlayerPrefs.GetInt(dressName+"left")==1 && PlayerPrefsX.GetBool("isCheap")) {
			GetComponent<SpriteRenderer>().sprite = GetSpriteFromResourcesNew(dressName+"left");
		}else{
			// dressName is overwritten, so later calls start from the default dress name.
			dressName = "S"+GameConstants.currentStoryNumber+"_You" + GameConstants.SelectedCharacter+"Dress_Default";
			wearLevelDress();
		}
	}

	public void WearDress(string s) {
		// A substring match, so an empty characterName matches every message.
		if(s.ToLower().Contains(characterName.ToLower())) {
			// When canWear is false the sprite is cleared first, so it stays empty if the load
			// then returns null.
			if(!canWear) {
				GetComponent<SpriteRenderer>().sprite = null;
			}

			dressName = s;
			wearLevelDress();
		}
	}

	void wearPurchasedDress(string s) {
		if(s.ToLower().Contains(characterName.ToLower())) {
			if(!canWear) {
				GetComponent<SpriteRenderer>().sprite = null;
			}
			dressName = s;
			wearPurchasedLevelDress();
		}	
	}

	void GetDressName() {

	}

	Sprite GetSpriteFromResourcesNew(string name){

		TextAsset loaded = Resources.Load(name, typeof(TextAsset)) as TextAsset;

	    // Check if the file is actually found
		if (loaded == null){
			return Resources.Load<Sprite>(name);
		}
	
		// LoadImage resizes this 1x1 texture to the decoded image, and the sprite uses the full
		// texture with a centered pivot.
		Texture2D tex = new Texture2D(1, 1, TextureFormat.ARGB32, false);
		tex.LoadImage(loaded.bytes);
		Sprite theSprite = Sprite.Create(tex, new Rect(0,0,tex.width,tex.height), new Vector2(0.5f, 0.5f) );
		// The new sprite replaces the one built last on the renderer, so that one and its texture go.
		if (builtSprite != null) {
			Destroy(builtSprite.texture);
			Destroy(builtSprite);
		}
		builtSprite = theSprite;
		return theSprite;
	}
}
