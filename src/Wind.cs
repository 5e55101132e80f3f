using UnityEngine;
using System.Collections;

public class Wind : MonoBehaviour 
{
	public AudioClip windClip;
    public int numWindObjectsSpawned = 0;

    public static Wind singleton = null;
	
    public Vector3 windDir = Vector3.zero;
    private float particleSpeed = 350.0f;
    
    // Wind blur variables
    private ParticleEmitter[] windBlurEmitters = null; 
    
    private float originalWindBlurHeight;
    private Material windBlurMat = null;
    private Color originalWindBlurMatColor;

    /*** MonoBehaviour Functions ***/
    
    void Awake()
    {
       //assume that there's only ever going to be one wind prefab in the scene
        if(singleton == null)
		{
            singleton = this;
		}
		
		// Start the wind sound
		audio.clip = windClip;
		audio.loop = true;
		audio.Play();
		
        // Setup the wind blur
        SetupWindBlur();
    }
    
    // Use this for initialization
    void Start () 
	{
	  	GameController.singleton.GameEndEvent += new GameController.GameEndHandler(EndGameHandler);
    }
    
    private void SetupWindBlur()
    {
        windBlurEmitters = Camera.main.GetComponentsInChildren<ParticleEmitter>();
        
        System.Collections.Generic.List<ParticleEmitter> windEmitters = new System.Collections.Generic.List<ParticleEmitter>();
        
        foreach(ParticleEmitter e in windBlurEmitters)
        {
            if(e.tag == Tags.windBlur)
            {
                windEmitters.Add(e);
            }
        }
        
        windBlurEmitters = windEmitters.ToArray();
        
        foreach(ParticleEmitter p in windBlurEmitters)
        {
            p.emit = true;
        }
        
        windBlurMat = windBlurEmitters[0].GetComponent<ParticleRenderer>().sharedMaterial;
       
       originalWindBlurHeight = windBlurEmitters[0].transform.localPosition.z;
       
       if(windBlurMat.HasProperty("_TintColor"))
       {
        originalWindBlurMatColor = windBlurMat.GetColor("_TintColor");
       }
    }
    
	// Update is called once per frame
	void Update () 
	{
	    // Change the wind sound based on the player's speed.
	   float newWindVolumeVal = -Player.singleton.playerSpeed.y/35.0f;
	   
	   newWindVolumeVal -= 0.5f;
	   
	   audio.volume = Mathf.Clamp(newWindVolumeVal, -0.2f, 0.8f) + 0.25f;

        // Handle the wind blur
        HandleWindBlur();
	}
	
	public IEnumerator StartWindParticles()
	{
		yield return new WaitForSeconds(0.2f);

		GameObject windParticle = GameObject.Find("windParticle");
		ParticleEmitter particle = windParticle.GetComponent<ParticleEmitter>();
		particle.emit = true;
		particle.localVelocity = new Vector3(0.0f, 0.0f, particleSpeed);
		Vector3 normalizedDir = Vector3.Normalize(windDir.normalized);
		windParticle.transform.forward = normalizedDir;
	}
  
    private void HandleWindBlur()
    {
        
        // determine the player's speed factor. if player velocity and wind velocity are in different directions 
        // the blur should be 0
        // if the player velocity is in the same direction as the wind's velocity the speed should be 
        // the product of the dot product of the two vectors
        
        // get the dot product of the player camera and the player's velocity
        float d = Vector3.Dot(PlayerCamera.singleton.t.forward, Player.singleton.playerSpeed.normalized);
       
        // clamp it just incase it's below 0
        d = Mathf.Clamp(d, 0f, 1f);
       
        // pretty hacked opacity calculation based on current speed
        // assumes that speed can max out at -35
        // and that when speed is 0 the homing is pretty useless and thus we want the blur slightly visible
        float newOpacity = (-Player.singleton.playerSpeed.y/35f)/7.5f;
       
        // modify our speed by a scale factor to get a nice visible result
        newOpacity = (newOpacity)*d;
       
        // clamp the opacity value between 0.12 and 0
        newOpacity = Mathf.Clamp(newOpacity, 0f, 0.12f);
      
        Color newBlurCol = new Color(1f, 1f, 1f, (newOpacity > 0.1f ? newOpacity : 0f));
       
        windBlurMat.SetColor("_TintColor", newBlurCol);
       
        // move the emitters closer/further based on new opacity
        float offset = (newOpacity*10f + (Player.singleton.hasAcceleratorPlate ? 0.75f : 0f));
       
        for(int i = 0; i < windBlurEmitters.Length; i++)
        {
            ParticleEmitter emitter = windBlurEmitters[i];
           
            Vector3 newEmitterPos = emitter.transform.localPosition;
           
            newEmitterPos.z = originalWindBlurHeight;
            newEmitterPos.z += offset*0.7f;
           
            emitter.transform.localPosition = newEmitterPos;
        }
    }
    
    private void EndGameHandler(bool success)
    {
		foreach(ParticleEmitter p in windBlurEmitters)
		{
			p.emit = false;	
		}
		
		// stop the sound
		if(audio != null && audio.isPlaying)
			audio.Stop();
    }
    
    void OnDestroy()
    {
		if(GameController.singleton != null)
	        GameController.singleton.GameEndEvent -= new GameController.GameEndHandler(EndGameHandler);
    
        windBlurMat.SetColor("_TintColor", originalWindBlurMatColor);
    }
}
