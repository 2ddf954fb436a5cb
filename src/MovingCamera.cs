/*
 * Keeps the camera following the hero horizontally. On ChangeScene it swaps every scene-dependent
 * graphic: ground pieces, midground sprites, flying stones, and the background and bottom
 * textures.
 */
using UnityEngine;

public class MovingCamera : MonoBehaviour
{
	public float smooth;
	Transform trans;
	public Transform hero;
	public float offsetX;
	public VibrateCam vibrateCam;
	public UnderGround[] underGround;
	public SpriteRenderer mid1SpriteRenderer;
	public SpriteRenderer mid2SpriteRenderer;
	public GameController gameController;

    [SerializeField]
    Renderer rendererBack;

    [SerializeField]
    Renderer rendererBot;

	void Awake ()
	{
		trans = transform;
	}

	void Update ()
	{
		// Only x follows the hero, shifted by offsetX; y and z stay where they are.
		trans.position = new Vector3(hero.position.x + offsetX, trans.position.y, trans.position.z);
	}

	public void ChangeScene (int sceneID)
	{
		foreach (UnderGround i in underGround)
		{
			i.SetSceneSprite(sceneID);
		}
		// sceneID is zero-based while resource names start at 1, so scene 0 loads "Midground 1
		// (1)", "Background 1" and "Bot sprite 1".
		mid1SpriteRenderer.sprite = Resources.Load<Sprite>("Midground " + (sceneID + 1) + " (1)");
        // Any exception from the second midground load is logged as "Null", and the rest of the
        // scene change still runs.
        try
        {
            mid2SpriteRenderer.sprite = Resources.Load<Sprite>("Midground " + (sceneID + 1) + " (2)");
        }
        catch
        {
            Debug.Log("Null");
        }	
		for (int i = 0; i < gameController.stoneList.Count; i++)
		{
			gameController.stoneList[i].GetComponent<FlyingStone>().SwitchSceneSprite(sceneID);
		}
		// The "as Texture" cast yields null if the loaded asset is not a Texture.
		rendererBack.material.mainTexture =  Resources.Load("Background " + (sceneID + 1).ToString()) as Texture;
		rendererBot.material.mainTexture = Resources.Load("Bot sprite " + (sceneID + 1).ToString()) as Texture;
	}
}
