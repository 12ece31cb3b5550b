/*
 * Builds a text mesh from a UIFont, picking the font, string and spacing for
 * LocalSettings.localLanguage and falling back to the default ones. Setters mostly just add bits
 * to updateFlags. Update then calls Commit, which does a full rebuild through Init, or reformats
 * and refills the vertices, or only rewrites vertex colors. Shadow and outline effects print extra
 * offset copies before the main text. Each instance keeps itself in the static alltextmeshes list
 * from Awake until OnDestroy.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
[AddComponentMenu("2D Toolkit/Text/UITextMesh")]
[ExecuteInEditMode()]

public class UITextMesh : MonoBehaviour
{
	/// <summary>
	/// Setters OR these bits together, so several changes made in one frame cost a single Commit.
	/// </summary>
	[System.Flags]
	private enum UpdateFlags
	{
		UpdateNone = 0,
		UpdateText = 1, // string changed - perform text formatting
		UpdateColors = 2, // just color/gradient changed - faster update
		UpdateBuffers = 4, // force buffer recreate
	};

	/// <summary>
	/// The position in cols where the main text starts; every color before it belongs to a shadow
	/// or outline copy and is set to color2 on recolor.
	/// </summary>
	private int baseColorIndex;

    /// <summary>
    /// Awake removes any existing entry for the instance before adding it, so each instance appears
    /// once; OnDestroy removes it.
    /// </summary>
    public static List<UITextMesh> alltextmeshes = new List<UITextMesh>();
	
	public enum Effect
	{
		None,
		Shadow,
		Outline
	}
	
	[SerializeField]
	UIFont _font;
	
	[SerializeField]
	UIFont _font_ch;
	
	[SerializeField]
	UIFont _font_en;

	[SerializeField]
	int _charSize; // baseline 64 == scale 1.0
	
	[SerializeField]
	UIFont.Alignment _alignment = UIFont.Alignment.Left;
	
	[SerializeField]
	string _text = string.Empty;
	
	[SerializeField]
	string _text_ch = string.Empty;
	
	[SerializeField]
	string _text_en = string.Empty;
	
	string _formattedText = string.Empty;

	[SerializeField]
	Color _color = Color.white;
	
	[SerializeField]
	Color _color2 = Color.black;
	
	[SerializeField]
	Vector3 _scale = new Vector3(1.0f, 1.0f, 1.0f);
	
    [SerializeField]
	bool _kerning = false;

	[SerializeField]
	int _maxChars = 16;

	[SerializeField]
	bool _formatting = false;

	[SerializeField]
	int _wordWrapWidth = 200;

	[SerializeField]
	Effect _effect = Effect.None;

	[SerializeField]
	int _effectwidth = 1;

	public bool pixelPerfect = false;
	
	public int spacing = 0;
	
	public int spacing_ch = 0;
	
	public int spacing_en = 0;

	public int lineSpacing = 0;
	
	public int lineSpacing_ch = 0;
	
	public int lineSpacing_en = 0;


	Mesh mesh;
	MeshFilter meshFilter;

	BetterList<Vector3> verts = new BetterList<Vector3>();
	BetterList<Vector2> uvs = new BetterList<Vector2>();
	BetterList<Color> cols = new BetterList<Color>();

	static readonly Color[] channelSelectColors = new Color[] {
		new Color(0, 0, 1, 0),
		new Color(0, 1, 0, 0),
		new Color(1, 0, 0, 0),
		new Color(0, 0, 0, 1),
	};

	/// <summary>
	/// Starts at UpdateBuffers, so the first Init or Commit builds the mesh from scratch.
	/// </summary>
	UpdateFlags updateFlags = UpdateFlags.UpdateBuffers;

	void Update()
	{
		if (updateFlags != UpdateFlags.UpdateNone) Commit();
		else
		{
			//This is done to preload the chars
			font.RequestText(text);
		}
	}

	void FormatText()
	{
		// Wraps the text for the current language at wordWrapWidth using that language's spacing;
		// FillTextData prints the stored result rather than the raw text.
		_formattedText = font.WrapText(text, wordWrapWidth, 100, Spacing, LineSpacing);
	}

    // Functions are called by tk2dTextMesh regardless of whether their value changed
    // The setters are responsible for making sure the values have really changed before doing any work
	public void SetFont(UIFont val)
	{ 
		// Unlike most setters, this one swaps the material and commits at once instead of waiting
		// for Update.
		if (_font != val)
		{
			_font = val;
			updateFlags |= UpdateFlags.UpdateText;
			UpdateMaterial();
			MarkAsChanged();
		}
	}
	
	public void SetFontChina(UIFont val)
	{ 
		if (_font_ch != val)
		{
			_font_ch = val;
			updateFlags |= UpdateFlags.UpdateText;
			UpdateMaterial();
			MarkAsChanged();
		}
	}
	
	public void SetFontEnglish(UIFont val)
	{ 
		if (_font_en != val)
		{
			_font_en = val;
			updateFlags |= UpdateFlags.UpdateText;
			UpdateMaterial();
			MarkAsChanged();
		}
	}
	
	public UIFont GetFont()    { return _font; }
	public UIFont GetFontChina()    { return _font_ch; }
	public UIFont GetFontEnglish()    { return _font_en; }
	
	public UIFont font
	{
		get 
		{ 
			// A language slot is used only when it holds a font; for example, CH with _font_ch
			// null returns _font, and any other language always returns _font.
			if (LocalSettings.localLanguage == LocalSettings.LOCAL.CH && _font_ch != null)
				return _font_ch;
			if (LocalSettings.localLanguage == LocalSettings.LOCAL.EN && _font_en != null)
				return _font_en;
			else
				return _font;
		}
		set
		{
			// The setter always writes the current language's slot, so assigning null under CH
			// makes the getter fall back to _font.
			if (LocalSettings.localLanguage == LocalSettings.LOCAL.CH)
				SetFontChina(value);
			else if (LocalSettings.localLanguage == LocalSettings.LOCAL.EN)
				SetFontEnglish(value);
			else
				SetFont(value);
		}
	}
	
	public int CharSize
	{
		get { return _charSize; }
		set
		{
			if (_charSize != value)
			{
				_charSize = value;
				updateFlags |= UpdateFlags.UpdateText;
			}
		}
	}

	public bool formatting
	{
		get { return _formatting; }
		set
		{
			if (_formatting != value)
			{
				_formatting = value;
				updateFlags |= UpdateFlags.UpdateText;
			}
		}
	}

	public int wordWrapWidth
	{
		get { return _wordWrapWidth; }
		set
		{
			if (_wordWrapWidth != value)
			{
				_wordWrapWidth = value;
				updateFlags |= UpdateFlags.UpdateText;
			}
		}
	}
	
	public string GetText()    { return _text; }
	
	public string GetTextChina()    { return _text_ch; }
	
	public string GetTextEnglish()    { return _text_en; }

	public void SetText(string val)
	{
		if (_text != val)
		{
			_text = val;
			updateFlags |= UpdateFlags.UpdateText;
			// This rebuilds the texture of whichever font the current language selects, using the
			// new string.
			if (font != null)
			{
				font.RebuildTexture(_text);
			}
		}
	}
	
	public void SetTextChina(string val)
	{
		if (_text_ch != val)
		{
			_text_ch = val;
			updateFlags |= UpdateFlags.UpdateText;
			if (font != null)
			{
				font.RebuildTexture(_text_ch);
			}
		}
	}
	
	public void SetTextEnglish(string val)
	{
		if (_text_en != val)
		{
			_text_en = val;
			updateFlags |= UpdateFlags.UpdateText;
			if (font != null)
			{
				font.RebuildTexture(_text_en);
			}
		}
	}
	
	//取文字根据当前选择的语言环境，如果该语言环境的文字为空则返回之前的文字
	//设置文字也根据当前选择的语言环境 设置对应的
	public string text
    {
        get 
		{ 
			if (LocalSettings.localLanguage == LocalSettings.LOCAL.CH)
			{
				if (!string.IsNullOrEmpty(_text_ch))
				{
					return _text_ch; 
				}
			}
			else if (LocalSettings.localLanguage == LocalSettings.LOCAL.EN)
			{
				if (!string.IsNullOrEmpty(_text_en))
				{
					return _text_en; 
				}
			}
			return _text;
		}
        set
		{
			if (LocalSettings.localLanguage == LocalSettings.LOCAL.CH)
				SetTextChina(value);
			else if (LocalSettings.localLanguage == LocalSettings.LOCAL.EN)
				SetTextEnglish(value);
			else
				SetText(value);
		}
    }

	/// <summary>
	/// Color setters do not compare values, so every assignment flags a recolor.
	/// </summary>
	public Color color { 
		get { return _color; }
		set { _color = value; updateFlags |= UpdateFlags.UpdateColors; }
	}

	public Color color2 { 
		get { return _color2; }
		set { _color2 = value; updateFlags |= UpdateFlags.UpdateColors; }
	}
	
	public UIFont.Alignment alignment {
		get { return _alignment; }
		set { _alignment = value;  updateFlags |= UpdateFlags.UpdateText; }
	}
	public Vector3 scale {
		get { return _scale; }
		set { _scale = value;  updateFlags |= UpdateFlags.UpdateText; }
	}
	public bool kerning {
		get { return _kerning; }
		set { _kerning = value; updateFlags |= UpdateFlags.UpdateText; }
	}
	public int maxChars {
		get { return _maxChars; }
		// Changing maxChars sets UpdateBuffers, so the next Commit goes through Init and does a
		// full rebuild.
		set { _maxChars = value;  updateFlags |= UpdateFlags.UpdateBuffers; }
	}
	
	public Effect effect
	{
		get { return _effect; }
		set
		{
			if (_effect != value)
			{
				_effect = value;
				updateFlags |= UpdateFlags.UpdateText;
			}
		}
	}
	
	public int effectwidth
	{
		get { return _effectwidth; }
		set
		{
			if (_effectwidth != value)
			{
				_effectwidth = value;
				updateFlags |= UpdateFlags.UpdateText;
			}
		}
	}
    

    public int Spacing 
    {
		// Unlike text, there is no fallback here: under CH, spacing_ch is used even when it is 0
		// and spacing is not.
		get
		{
			if (LocalSettings.localLanguage == LocalSettings.LOCAL.CH)
			{
				return spacing_ch;
			}
			else if (LocalSettings.localLanguage == LocalSettings.LOCAL.EN)
			{
				return spacing_en;
			}
			return spacing;
		}
    } 
	
	public int LineSpacing
	{
		get
		{
			if (LocalSettings.localLanguage == LocalSettings.LOCAL.CH)
			{
				return lineSpacing_ch;
			}
			else if (LocalSettings.localLanguage == LocalSettings.LOCAL.EN)
			{
				return lineSpacing_en;
			}
			return lineSpacing;
		}
	} 

	void InitInstance()
	{
	}
	
	void Awake() {
        // If a font exists, the mesh is built immediately; Init clears the flags afterwards.
        alltextmeshes.RemoveAll(c => c == this);
        alltextmeshes.Add(this);
		if (pixelPerfect)
		{
			MakePixelPerfect();
		}

		updateFlags = UpdateFlags.UpdateBuffers;
		if (font != null)
		{
			if (font != null)
			{
				font.RebuildTexture();
			}
			Init();
			UpdateMaterial();
		}
	}
	
	protected void OnDestroy()
	{
        // This destroys whatever mesh the filter currently shares, allowing asset destruction,
        // then clears the filter.
        alltextmeshes.Remove(this);
		if (meshFilter == null)
		{
			meshFilter = GetComponent<MeshFilter>();
		}
		if (meshFilter != null) mesh = meshFilter.sharedMesh;
		if (mesh)
		{
			DestroyImmediate(mesh, true);
			meshFilter.mesh = null;
		}
	}

    // Make an array of vertices with data we need from the font
	void AddEffect(float ax, float ay, Color effectColor)
	{
        // Print appends to the shared buffers, so only the vertices from preVertsCount onward are
        // moved. With effectwidth 1, a shadow copy shifts by (1, -1) and every copy moves 1
        // further along z than the main text.
        int preVertsCount = verts.size;
		
        font.Print(_formattedText, _charSize, effectColor, verts, uvs, cols, false, UIFont.SymbolStyle.Colored, alignment, wordWrapWidth, Spacing, LineSpacing);
		for (int i = preVertsCount; i < verts.size; i++)
		{
			Vector3 tp = verts[i];
			tp.x += ax;
			tp.y += ay;
			tp.z += 1.0f;
			verts[i] = tp;
		}
	}
	
	void FillTextData()
	{
		verts.Clear();
		uvs.Clear();
		cols.Clear();
		
		if (effect == Effect.Shadow)
		{
			AddEffect(effectwidth, -effectwidth, color2);
		}
		else if (effect == Effect.Outline)
		{
            // The outline prints eight copies, at four axis offsets and four diagonal offsets, so
            // the vertex count is nine times that of the plain text.
            AddEffect(effectwidth, 0, color2);
            AddEffect(0, effectwidth, color2);
			AddEffect(-effectwidth, 0, color2);
            AddEffect(0, -effectwidth, color2);
            AddEffect(effectwidth, -effectwidth, color2);
            AddEffect(effectwidth, effectwidth, color2);
			AddEffect(-effectwidth, effectwidth, color2);
			AddEffect(-effectwidth, -effectwidth, color2);
		}
		
		// This is recorded between the effect copies and the main print, which is the split that
		// Commit's recolor loops depend on.
		baseColorIndex = cols.size;
        font.Print(_formattedText, _charSize, color, verts, uvs, cols, false, UIFont.SymbolStyle.Colored, alignment, wordWrapWidth, Spacing, LineSpacing);
		
		// Each glyph is a four-vertex quad split into two triangles, (0,1,3) and (2,1,3). For
		// example, quad 1 yields 4,5,7 and 6,5,7.
		int triangleCount = verts.size / 4;
		int[] triangles = new int[triangleCount * 6];
		for(int i = 0; i < triangleCount; i ++)
		{
			triangles[i * 6 + 0] = i * 4 + 0;
			triangles[i * 6 + 1] = i * 4 + 1;
			triangles[i * 6 + 2] = i * 4 + 3;
			triangles[i * 6 + 3] = i * 4 + 2;
			triangles[i * 6 + 4] = i * 4 + 1;
			triangles[i * 6 + 5] = i * 4 + 3;
		}

		if (meshFilter == null) {
			meshFilter = GetComponent<MeshFilter>();
		}
		// Every refill destroys the old mesh and allocates a new one; DontSave keeps the new mesh
		// out of saved data.
		if (mesh != null) DestroyImmediate(mesh);
		mesh = new Mesh();
		mesh.hideFlags = HideFlags.DontSave;
		meshFilter.mesh = mesh;
		mesh.vertices = verts.buffer;
		mesh.uv = uvs.buffer;
		mesh.triangles = triangles;
		mesh.colors = cols.buffer;
		mesh.RecalculateBounds();
	}
	
	public void Init(bool force)
	{
		if (force)
		{
            // Forcing adds UpdateBuffers, so Init rebuilds even when a mesh already exists.
            updateFlags |= UpdateFlags.UpdateBuffers;
		}
		
		Init();
	}
	
	public void Init()
	{
		// Without a font nothing is built. With a font, the rebuild happens only when buffers are
		// flagged or no mesh exists, and it clears every flag.
		if (font)
		{
			if ((updateFlags & UpdateFlags.UpdateBuffers) != 0 ||
				(mesh == null))
			{
				FormatText();
				FillTextData();
				updateFlags = UpdateFlags.UpdateNone;
			}
		}
	}

	public void Commit()
	{
		InitInstance();
		// Cases are chosen by flag. For example, with only UpdateColors set and a mesh present,
		// only the recolor loops run and no geometry is rebuilt.
		if ((updateFlags & UpdateFlags.UpdateBuffers) != 0 || mesh == null)
        {
			Init();
		}
		else
		{
			if ((updateFlags & UpdateFlags.UpdateText) != 0)
			{
				FormatText();
				FillTextData();
			}
			if ((updateFlags & UpdateFlags.UpdateColors) != 0)
			{
				// The loops reuse the layout from the last FillTextData; if UpdateText was also
				// set, FillTextData has just produced the same colors, which this rewrites.
				for (int i = 0; i < baseColorIndex; ++i) 
				{
					cols[i] = _color2;
				}
			
				for (int i = baseColorIndex; i < cols.size; ++i) 
				{
					cols[i] = _color;
				}
				mesh.colors = cols.buffer;
			}
		}
		
		// Flags are cleared even when Init built nothing because no font exists.
		updateFlags = UpdateFlags.UpdateNone;
	}

	public Vector2 GetMeshDimensionsForString(string str)
    {
        // The size is measured with no symbols and the current language's spacing; charSize and
        // kerning are not passed.
        return font.CalculatePrintedSize(str, false, UIFont.SymbolStyle.None, Spacing, LineSpacing);
    }

	public void MakePixelPerfect()
	{
		// Takes the scale from tk2dPixelPerfectHelper when present, keeps 1 when a tk2dCamera
		// exists, and otherwise uses Camera.main; it stays 1 if none is found.
		float scale = 1;
        tk2dPixelPerfectHelper inst = tk2dPixelPerfectHelper.inst;
		if (inst)
		{
			if (inst.CameraIsOrtho) 
			{
				scale = inst.scaleK;
			}
			else
			{
				scale = inst.scaleK + inst.scaleD * transform.position.z;
			}
		}
        else if (tk2dCamera.inst != null) // delegate the devision to tk2dCamera
        {
            scale = 1.0f;
        }
		else if (Camera.main)
		{
			if (Camera.main.isOrthoGraphic)
			{
				scale = Camera.main.orthographicSize;
			}
			else
			{
				float zdist = transform.position.z - Camera.main.transform.position.z;
				scale = tk2dPixelPerfectHelper.CalculateScaleForPerspectiveCamera(Camera.main.fieldOfView, zdist);
			}
		}
		
		// Each axis keeps its sign and takes the computed magnitude. For example, scale (-2,1,1)
		// with a computed 0.5 becomes (-0.5,0.5,0.5).
		this.scale = new Vector3(Mathf.Sign(this.scale.x) * scale, Mathf.Sign(this.scale.y) * scale, Mathf.Sign(this.scale.z) * scale);
	}
    	
	void UpdateMaterial()
    {
        if (renderer.sharedMaterial != font.material)
        {
            renderer.material = font.material;
        }
    }
	
	public void ForceBuild()
	{
		if (font != null)
		{			
			// Init(true) always follows, so a missing font skips only the material swap.
			UpdateMaterial();
		}
		Init(true);
	}
	
	public void MarkAsChanged()
	{
		// Commits immediately instead of leaving the flag for Update.
		updateFlags |= UpdateFlags.UpdateText;
		Commit();
	}
	
	public void OnEnable()
	{
		MarkAsChanged();
		// MarkAsChanged has already committed, so this second Commit does nothing more unless no
		// mesh exists, in which case it calls Init again.
		Commit();
	}
}
