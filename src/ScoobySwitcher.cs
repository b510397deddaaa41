/*
 * Pairs this character with a second one instantiated from scoobyCharacterPrefab, one riding on
 * the other's pelvis at a fixed local pose while playing Hug. currentChar 0 means the second
 * character rides on this one and 1 the reverse; SwitchCharatcer flips it and tells the parent
 * object through SendMessage which transform to follow. Each frame the second character's material
 * copies this one's shader and shader values so both look alike.
 */
using UnityEngine;


public class ScoobySwitcher : MonoBehaviour 
{
	public GameObject mainCharacterPrefab;
	public GameObject scoobyCharacterPrefab;
	public GameObject mainCharacter;
	public GameObject scoobyCharacter;

	public GameObject secondCharController;

	public Transform mainPelvis;
	public Transform scoobyPelvis;
	
	public Shader deadShader;
	public Shader previewShader;
    public Shader blackShader;
    public Shader gostShader;
	
	public int currentChar;

	private Animation mainanim;
	private Animation scoobyanim;

	private Renderer mainRenderer;
	private Renderer scoobyRenderer;

	private Texture scobyTexture;

	void Awake()
	{
		mainCharacter =  gameObject;
		// Created in Awake so it exists before Start reads its pelvis and Animation.
		scoobyCharacter = (GameObject)Instantiate(scoobyCharacterPrefab, Vector3.zero, Quaternion.identity);
		
		mainRenderer = mainCharacter.GetComponentInChildren<Renderer>();
		scoobyRenderer = scoobyCharacter.GetComponentInChildren<Renderer>();
		scobyTexture = scoobyRenderer.material.mainTexture;

		scoobyCharacter.transform.SetParent(mainCharacter.transform, false);
	}
	// Use this for initialization
	void Start () 
	{
		// This object must have a parent, which is the object told about character switches.
		secondCharController = transform.parent.gameObject;
		scoobyCharacter.transform.SetParent(mainCharacter.transform.parent, false);
		// The first child of each character is taken as its pelvis, the attach point for the
		// rider.
		mainPelvis = transform.GetChild(0);
		scoobyPelvis = scoobyCharacter.transform.GetChild(0);
		
		mainanim = mainCharacter.GetComponent<Animation>();
		scoobyanim = scoobyCharacter.GetComponent<Animation>();
		
		
		// Runs after the Animation lookups above, because it plays Hug on scoobyanim.
		SetScobyPos();
	}

	/// <summary>
	/// Runs after the frame's Update calls, so shader changes made to this character that frame
	/// reach the second one before rendering; Renderer.material gives each renderer its own copy,
	/// so these writes do not touch a shared material.
	/// </summary>
	void LateUpdate()
	{
		if(scoobyRenderer.material.shader != mainRenderer.material.shader){
			scoobyRenderer.material.shader = mainRenderer.material.shader;
			// The _Noice texture is copied only when the shader changes, not every frame.
			scoobyRenderer.material.SetTexture("_Noice", mainRenderer.material.GetTexture("_Noice"));
		}
		
		// Which values are mirrored depends on the shader; any other shader gets only the shader
		// and the _Noice texture.
		if(scoobyRenderer.material.shader == deadShader || scoobyRenderer.material.shader == gostShader){
			scoobyRenderer.material.SetFloat("_Pow", mainRenderer.material.GetFloat("_Pow"));
			scoobyRenderer.material.SetFloat("_Lerp", mainRenderer.material.GetFloat("_Lerp"));
			scoobyRenderer.material.SetColor("_Color", mainRenderer.material.GetColor("_Color"));
			scoobyRenderer.material.SetFloat("_Mask", mainRenderer.material.GetFloat("_Mask"));
		}else if(scoobyRenderer.material.shader == previewShader){
			scoobyRenderer.material.SetFloat("_MaskPow", mainRenderer.material.GetFloat("_MaskPow"));
		}else if(scoobyRenderer.material.shader == blackShader){
			scoobyRenderer.material.SetFloat("_MaskPow", mainRenderer.material.GetFloat("_MaskPow"));
		}
		
	}
	
	public void Dead()
	{
		if(currentChar == 0)
		{
			scoobyCharacter.transform.SetParent(mainPelvis, false);
			scoobyanim.Play("Hug");
		}
		else
		{
			mainCharacter.transform.SetParent(scoobyPelvis, false);
			mainanim.Play("Hug");
		}
	}
	
	public void Jump()
	{
		if(currentChar == 0)
		{
			// Moves the second character to this character's root with its local pose zeroed, so
			// it stands aligned with this one for the jump; both Animation components must hold
			// the clip named here, since the indexer is used on each.
			scoobyCharacter.transform.SetParent(mainPelvis.transform.parent);
			scoobyCharacter.transform.localPosition = Vector3.zero;
			scoobyCharacter.transform.localEulerAngles = Vector3.zero;
			scoobyanim.Play("Jump2");
			mainanim["Jump2"].speed = 1f;
			scoobyanim["Jump2"].speed = 1f;
		}
		else
		{
			mainanim.Play("Jump");
			mainanim["Jump"].speed = 1f;
			scoobyanim["Jump"].speed = 1f;
		}
	}
	
	public void SwitchCharatcer()
	{
		if(currentChar == 0)
		{
			if(secondCharController != null)
			{
				secondCharController.SendMessage("SetCharacter", scoobyCharacter.transform);
			}
			mainCharacter.transform.SetParent(scoobyPelvis, false);
			// Same rider pose that MakeBestPos restores when currentChar is 1.
			mainCharacter.transform.localPosition = new Vector3(0.731f, -0.233f,-0.001f);
			mainCharacter.transform.localEulerAngles = new Vector3(287.7684f, 134.0536f, 316.4922f);
			
			scoobyCharacter.transform.localPosition = Vector3.zero;
			scoobyCharacter.transform.localEulerAngles = Vector3.zero;
			mainanim.Play("Hug");
			
			currentChar = 1;
		}
		else
		{
			if(secondCharController != null)
			{
				secondCharController.SendMessage("SetCharacter", mainCharacter.transform);
			}
			// ToMainChar reseats the second character on this pelvis, zeroes this character's
			// local pose and sets currentChar back to 0.
			ToMainChar();
		}
	}
	
	/// <summary>
	/// Restores the rider's fixed offset and Hug animation for the current arrangement without
	/// reparenting.
	/// </summary>
	public void MakeBestPos ()
	{
		if(currentChar == 0)
		{
			scoobyCharacter.transform.localPosition = new Vector3(0.679f, -0.297f, 0.035f);
			scoobyCharacter.transform.localEulerAngles = new Vector3(287.7684f, 134.0536f, 316.4922f);
			scoobyanim.Play("Hug");
		}
		else
		{
			mainCharacter.transform.localPosition = new Vector3(0.731f, -0.233f,-0.001f);
			mainCharacter.transform.localEulerAngles = new Vector3(287.7684f, 134.0536f, 316.4922f);
			mainanim.Play("Hug");
		}
	}
	
	void ToMainChar()
	{
		SetScobyPos();
		mainCharacter.transform.localPosition = Vector3.zero;
		mainCharacter.transform.localEulerAngles = Vector3.zero;
		currentChar = 0;
	}
	
	void SetScobyPos ()
	{
		scoobyCharacter.transform.SetParent(mainPelvis, false);
		scoobyCharacter.transform.localPosition = new Vector3(0.679f, -0.297f, 0.035f);
		scoobyCharacter.transform.localEulerAngles = new Vector3(287.7684f, 134.0536f, 316.4922f);
		scoobyanim.Play("Hug");
	}
}
