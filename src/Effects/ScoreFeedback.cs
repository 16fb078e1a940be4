/*
 * Animates a floating text label. Each physics step it moves by force, fades its alpha linearly
 * and scales from its starting scale toward endScale, and it destroys itself once fadeTime has
 * passed. The Score setter formats the number, and setting the camera turns the text toward it
 * when billboarding is on.
 */
using UnityEngine;

namespace ZombieShooterXXL.Effects
{
	[RequireComponent(typeof(TextMesh))]
	public class ScoreFeedback : MonoBehaviour
	{
    [Range(0f, 10f)]
    public float fadeTime      = 2f;
    public Vector3 force       = new Vector3(0f, 0.1f, 0f);
    public Vector3 endScale    = new Vector3(0.8f, 0.8f, 0.8f);
    public TextMesh TextMesh { get; private set; }
    
    private Vector3 startingScale;
    private float currentTime;
    public bool useRandomColor = false;
    
    #region Properties
    public string Text
    {
      get { return TextMesh.text; }
      set { TextMesh.text = value; }
    }
    
    public int Score
    {
      // Positive scores get a plus sign: 50 shows "+50", 0 shows "0" and -10 shows "-10".
      set { Text = value > 0 ? "+" + value : value.ToString(); }
    }
    
    public Color Color
    {
      get { return TextMesh.color; }
      set { TextMesh.color = value; }
    }
    
    public float Alpha
    {
      get { return Color.a; }
      // Copies the colour, changes only its alpha and writes it back, because Color is a struct.
      private set { Color color = Color; color.a = value; Color = color; }
    }

    // billboarding
    public bool useBillboarding = false;
    private Camera mainCamera;
    public Camera MainCamera
    {
      get { return mainCamera; }
      set { SetCamera(value); }
    }
    
    private void SetCamera(Camera camera)
    {
      mainCamera = camera;
      // Billboarding is applied as soon as the camera is set, so the text faces it before the next
      // physics step.
      if (useBillboarding)
        UpdateBillboarding();
    }
    #endregion
    
    #region Methods
    private void Awake()
    {
      TextMesh      = GetComponent<TextMesh>();
      startingScale = transform.localScale;
      
      // Random positive color
      if (useRandomColor)
      {
        // Each channel lies between 0.3 and 1, which keeps the colour away from black; alpha stays
        // at 1.
        Color randomColor = new Color(Random.Range(0.3f, 1), Random.Range(0.3f, 1),
                                      Random.Range(0.3f, 1));
        Color = randomColor;
      }
    }
    
    private void FixedUpdate()
    {
      currentTime      += Time.deltaTime;
      // Runs from 0 to 1 over fadeTime; for example, with fadeTime 2, alpha is 0.75 after 0.5 s.
      float normalized  = currentTime / fadeTime;
      
      // Animation
      Vector3 currentPosition    = transform.position; 
      // force is added once per physics step and is not scaled by time, so the drift speed depends
      // on the fixed timestep.
      transform.position         = currentPosition += force; // Animate
      Alpha                      = 1 - normalized;
      // normalized can slightly exceed 1 on the last step; Vector3.Slerp clamps its t to the 0–1
      // range.
      transform.localScale       = Vector3.Slerp(startingScale, endScale, normalized);

      if (useBillboarding)
      {
        UpdateBillboarding();
      }
      
      // Destroy when faded
      if (currentTime >= fadeTime)
      {
        Destroy(this.gameObject);
      }
    }
    
    // Rotate to camera
    private void UpdateBillboarding()
    {
      if (mainCamera == null || !useBillboarding)
        return;
      transform.LookAt(MainCamera.transform);
      // LookAt aims the local forward axis at the camera, and the 180 degree turn flips it so the
      // text faces the camera rather than away from it.
      transform.Rotate (new Vector3 (0, 180, 0), Space.Self);
    }
		#endregion
	}
}
