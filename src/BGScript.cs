/*
 * Puts a background sprite on this object's SpriteRenderer. The sprite is built from image bytes
 * stored as a text asset under Resources, or taken from a Sprite asset of the same name when no
 * such text asset exists. The name comes from bgName, which both OnEnable and loadBG use, and
 * copyName can fill it from the sprite the renderer already shows. Each sprite built from bytes is
 * kept in builtSprite so that building the next one can free it.
 */
using UnityEngine;

public class BGScript : MonoBehaviour {

	public string bgName = string.Empty;

	/// <summary>
	/// Holds only sprites made by Sprite.Create from bytes; sprites taken directly from Resources
	/// are returned without being stored here.
	/// </summary>
	Sprite builtSprite;
	
	private Sprite GetSpriteFromResources(string name){
		
		TextAsset asset = Resources.Load("House",typeof(TextAsset)) as TextAsset;
		Texture2D tex = new Texture2D(1 ,1,TextureFormat.ARGB32,false);
		tex.LoadImage(asset.bytes);
		Sprite sprite = Sprite.Create(tex, new Rect(0, 0, tex.width , tex.height), new Vector2(tex.width/2,tex.height/2), 100f);
		Debug.Log("SPRITE" + sprite.name);
		return sprite;
		
	}

	private Texture2D GetTextureFromResources(string name){
		
		TextAsset asset = Resources.Load(name,typeof(TextAsset)) as TextAsset;
		// The 1x1 size is a placeholder; LoadImage resizes the texture to the decoded image's
		// dimensions.
		Texture2D tex = new Texture2D(1 ,1,TextureFormat.ARGB32,false);
		tex.LoadImage(asset.bytes);

		
		return tex;
		
	}

	private Sprite GetSpriteFromResourcesNew(string name){
		
		TextAsset asset = Resources.Load(name,typeof(TextAsset)) as TextAsset;
		// Null means there is no text asset by that name, so the name is tried as a Sprite asset
		// instead; that path neither sets nor frees builtSprite.
		if(asset == null)
		{
			return Resources.Load<Sprite>(name);
		}
		Texture2D tex =  new Texture2D(1,1,TextureFormat.ARGB32,false);
		tex.LoadImage(asset.bytes);
		
		// A pivot of (0.5, 0.5) is the sprite's centre in normalized units.
		Sprite sprite = Sprite.Create(tex, new Rect (0f,0f,tex.width,tex.height), new Vector2(0.5f,0.5f));
		// The new sprite replaces the one built last on the renderer, so that one and its texture go.
		if(builtSprite != null)
		{
			Destroy(builtSprite.texture);
			Destroy(builtSprite);
		}
		builtSprite = sprite;
		return sprite;
		
	}
	
	
	void OnEnable () {

		// With an empty name nothing is loaded on enable, so the renderer keeps whatever sprite it
		// already has.
		if(bgName != string.Empty)
		{
            GetComponent<SpriteRenderer>().sprite = GetSpriteFromResourcesNew(bgName);
        }
	}


	public void copyName()
	{
        // Storing the shown sprite's name lets loadBG or a later OnEnable rebuild the same
        // background by name.
        this.bgName = GetComponent<SpriteRenderer>().sprite.name;
    }


	public void loadBG()
	{
        GetComponent<SpriteRenderer>().sprite = GetSpriteFromResourcesNew(bgName);
    }



}
