/*
 * Drives a pet model: it builds the face, head and body materials, chooses and plays mood
 * animations, moves the pet and caches spawned models. Create loads or reuses a model, adds a
 * size-specific subclass and assigns petInfo; Unity then runs Start, which needs petInfo to build
 * texture names, the per-state PetAni lists and the costume table. Each Update either advances the
 * current PetAni's face frames or, once it ends, picks the next state from a forced state, a
 * default state or the pet's stats. Callers steer it through PlayAnimation, SetDefaultAnimation,
 * MoveAround and updatePetCostume, and subclasses supply the look-at IK.
 */
using System;
using System.Collections.Generic;
using DalleRix;
using UnityEngine;

public abstract class PetBase : ScriptBase
{
    /// <summary>
    /// Name base for costume textures; Start rebuilds it from petInfo before the costumes are
    /// built.
    /// </summary>
    public string textureModelName = "Pet02_M";
    /// <summary>
    /// Prefix for the face-frame textures each PetAni loads; Start sets it before building the
    /// animations.
    /// </summary>
    public string textureFaceModelPrefix = "Pet02_M";
    /// <summary>
    /// Seconds a speech balloon stays up when a PetAni shows a line.
    /// </summary>
    public float speechDuration = 3f;
    public Transform mouth;
    public TextBalloon balloon;
    public int headMatIndex;
    public int bodyMatIndex;
    public int faceMatIndex;

    /// <summary>
    /// Must be assigned before Start runs; Create sets it right after adding the component.
    /// </summary>
    public PetInfo petInfo;

    /// <summary>
    /// Maximum screen-space distance, in pixels, between mouth and a dragged item for Eat to
    /// succeed.
    /// </summary>
    private float mouthScrSize = 50f;

    private float speed = 10f;
    private Renderer renderer;

    /// <summary>
    /// Scratch list rebuilt on every GetRandomState call; a state may appear more than once, which
    /// weights it.
    /// </summary>
    List<eState> activeStates = new List<eState>();
    /// <summary>
    /// All PetAni variants for each state, filled from the animation table in Start.
    /// </summary>
    Dictionary<eState, List<PetAni>> stateAnis = new Dictionary<eState, List<PetAni>>();
    /// <summary>
    /// Effect anchors by name, filled lazily by FindEffectPosition, including fallbacks to mouth.
    /// </summary>
    Dictionary<string, Transform> effPoses = new Dictionary<string, Transform>();
    /// <summary>
    /// Costume materials per type; empty until Start fills it, which ChangeCostume relies on.
    /// </summary>
    Dictionary<CostumeType, PetCostume> petCostumes = new Dictionary<CostumeType, PetCostume>();
    /// <summary>
    /// When true, LateUpdate calls UpdateLookIK toward lookTarget each frame; when false it clears
    /// the IK each frame.
    /// </summary>
    public bool lookIK = false;
    public Vector3 lookTarget = new Vector3();

    public int modelSize
    {
        get; set;
    }

    protected virtual void Start()
    {
        string[] sizeStr = { "S", "M", "L" };
        int size = petInfo.modelSize;

        // petnum is zero-based and printed one-based with two digits, so petnum 1 with modelSize 2
        // gives Pet02_L; modelSize must be 0 to 2 to index sizeStr.
        textureModelName = string.Format("Pet{0:00}_{1}", petInfo.petnum + 1, sizeStr[size]);
        textureFaceModelPrefix = string.Format("Pet{0:00}_{1}", petInfo.petnum + 1, sizeStr[size]);

        // The names above must be set first, because each PetAni constructor loads its face
        // textures with textureFaceModelPrefix.
        foreach (var data in PetAnimationTable.table.Datas)
        {
            AddAnimation(data.state, new PetAni(this, data));
        }

        // Uses the first SkinnedMeshRenderer under the pet; the defaults below assume body, head
        // and face in slots 0, 1 and 2.
        renderer = transform.GetComponentInChildren<SkinnedMeshRenderer>();
        bodyMatIndex = 0;
        headMatIndex = 1;
        faceMatIndex = 2;

        // The first material whose name contains Body sets the body slot, and head takes whichever
        // of slots 0 and 1 body does not use; Body in slot 1 gives body 1, head 0. Face stays at
        // 2, and with no Body material the defaults remain.
        for (int index = 0; index < renderer.materials.Length; index++)
        {
            if (renderer.materials[index].name.Contains("Body"))
            {
                bodyMatIndex = index;
                if (index == 0)
                {
                    headMatIndex = 1;
                }
                else
                {
                    headMatIndex = 0;
                }
                break;
            }
        }

        // Dictionary.Add throws on a duplicate key, so the table is emptied before the six entries
        // are added.
        petCostumes.Clear();

        petCostumes.Add(CostumeType.none, new PetCostume(this, "000"));
        petCostumes.Add(CostumeType.type1, new PetCostume(this, "001"));
        petCostumes.Add(CostumeType.type2, new PetCostume(this, "002"));
        petCostumes.Add(CostumeType.type3, new PetCostume(this, "003"));
        petCostumes.Add(CostumeType.type4, new PetCostume(this, "004"));
        petCostumes.Add(CostumeType.type5, new PetCostume(this, "005"));

        // Applies the costume chosen by petInfo.nowpetcolor now that the table and renderer exist.
        updatePetCostume();

    }

    protected virtual void Update()
    {
        // Walks toward the target set by MoveAround; the step is clamped to the remaining distance
        // so the pet lands on the target and stops. At speed 10 and 0.02 s per frame each step is
        // 0.2 units.
        if (moving)
        {
            var diff = targetPos - transform.position;
            var dist = diff.magnitude;
            var move = speed * Time.deltaTime;
            // Makes diff a unit direction so move alone sets the step length.
            diff = diff / dist;
            if(move > dist)
            {
                move = dist;
                moving = false;
            }
            transform.position = transform.position + diff * move;
        }

        // No animation is playing, so the next state is chosen: a one-shot forcedState first, then
        // defaultState, then a random mood pick once its timer has passed; otherwise GameIdle.
        if (curAni == null)
        {
            // mood 관련
            eState state = eState.GameIdle;

            if (forcedState != eState.None)
            {
                state = forcedState;
                // Cleared so the forced state plays only once.
                forcedState = eState.None;
            }
            else if (defaultState != eState.None)
            {
                state = defaultState;
            }
            else if (Time.time > nextAni)
            {
                // Random mood picks happen at most every 10 to 15 seconds; between them GameIdle
                // fills the gap.
                nextAni = Time.time + UnityEngine.Random.Range(10f, 15f);
                state = GetRandomState();
            }

            // If the state has no animation, curAni stays null and selection runs again next
            // frame.
            curAni = GetAnimation(state);
            if (curAni != null)
            {
                curAni.Play(this);
            }
        }
        else
        {
            // Once totalelapsed reaches the duration set in Play, curAni is dropped so the next
            // frame selects again.
            curAni.UpdateFace(this, Time.deltaTime);
            if (!curAni.IsPlaying())
            {
                curAni = null;
            }
        }
    }

    /// <summary>
    /// Adds state when val lies in (min, max]; a value equal to min is excluded, so 0 never
    /// matches.
    /// </summary>
    void AddIfBetween(float val, float min, float max, eState state)
    {
        if (val > min && val <= max)
        {
            activeStates.Add(state);
        }
    }

    /// <summary>
    /// Builds weighted candidates from petInfo and picks one uniformly. A sleeping pet yields only
    /// Sleeping; otherwise Idle is always present, so the list is never empty for Random.Range.
    /// </summary>
    eState GetRandomState()
    {
        activeStates.Clear();

        if (petInfo.sleeping == true)
        {
            activeStates.Add(eState.Sleeping);
        }
        else
        {
            activeStates.Add(eState.Idle);

            // LevelUp is a candidate only above level 1 with expRate in (0, 0.3].
            if (petInfo.level > 1)
                AddIfBetween(petInfo.expRate, 0, 0.3f, eState.LevelUp);

            // Move is added twice when joy is in (60, 100], doubling its weight; joy 80 adds Move,
            // Laugh and Move, while Charming needs joy above 80.
            AddIfBetween(petInfo.joy, 0, 100, eState.Move);
            AddIfBetween(petInfo.joy, 80, 100, eState.Charming);
            AddIfBetween(petInfo.joy, 60, 80, eState.Laugh);
            AddIfBetween(petInfo.joy, 60, 100, eState.Move);
            AddIfBetween(petInfo.joy, 30, 60, eState.Bored);
            AddIfBetween(petInfo.joy, 0, 30, eState.Irritancy);

            AddIfBetween(petInfo.setiety, 80, 100, eState.Full);
            AddIfBetween(petInfo.setiety, 0, 30, eState.Hunger);

            AddIfBetween(petInfo.awake, 80, 100, eState.Bright);
            AddIfBetween(petInfo.awake, 0, 30, eState.Sleepy);

            AddIfBetween(petInfo.clean, 0, 30, eState.Dirt);

            AddIfBetween(petInfo.health, 80, 100, eState.Healthy);
            AddIfBetween(petInfo.health, 0, 30, eState.Pain);
        }

        // Random.Range with int arguments excludes the upper bound, so every index is reachable.
        return activeStates[UnityEngine.Random.Range(0, activeStates.Count)];
    }

    /// <summary>
    /// Appends to the state's list, creating it on first use, so a state can have several variants.
    /// </summary>
    void AddAnimation(eState state, PetAni ani)
    {
        List<PetAni> list;

        if (!stateAnis.TryGetValue(state, out list))
        {
            list = new List<PetAni>();
            stateAnis.Add(state, list);
        }

        list.Add(ani);
    }


    /// <summary>
    /// Returns null when the state has no entries, else one variant chosen uniformly.
    /// </summary>
    PetAni GetAnimation(eState rstate)
    {
        List<PetAni> list;

        if (!stateAnis.TryGetValue(rstate, out list))
        {
            return null;
        }

        return list[UnityEngine.Random.Range(0, list.Count)];
    }

    /// <summary>
    /// Runs after animation has posed the skeleton each frame, so the IK is applied on top of the
    /// played clip.
    /// </summary>
    protected virtual void LateUpdate()
    {
        if (lookIK)
        {
            UpdateLookIK(lookTarget);
        }
        else
        {
            ClearLookIK();
        }
    }

    /// <summary>
    /// Compares mouth and item in screen pixels, ignoring depth, and succeeds only when closer than
    /// mouthScrSize; offsets of 30 and 40 give 50, which is not below 50, so false.
    /// </summary>
    public bool Eat(Transform draggingItem)
    {
        var p0 = Camera.main.WorldToScreenPoint(mouth.position);
        var p1 = Camera.main.WorldToScreenPoint(draggingItem.position);

        Vector3 dxy = p0 - p1;
        float mag = Mathf.Sqrt(dxy.x * dxy.x + dxy.y * dxy.y);

        if (mag >= mouthScrSize)
        {
            return false;
        }
        return true;
    }

    Vector3 targetPos;
    bool moving = false;

    /// <summary>
    /// Ignored while a walk is in progress; otherwise picks a target up to 10 units away in the XY
    /// plane, and Update performs the walk.
    /// </summary>
    internal void MoveAround()
    {
        if (moving)
            return;

        Vector2 pos = UnityEngine.Random.insideUnitCircle;
        float rad = 10f;

        targetPos = transform.position + new Vector3(pos.x, pos.y, 0) * rad;
        moving = true;
    }

    /// <summary>
    /// Subclasses turn the model toward pos; called each LateUpdate while lookIK is set.
    /// </summary>
    public abstract void UpdateLookIK(Vector3 pos);

    public abstract void ClearLookIK();

    /// <summary>
    /// Time.time after which a random mood pick is allowed.
    /// </summary>
    float nextAni = 0f;
    PetAni curAni = null;
    /// <summary>
    /// None is the sentinel meaning no forced or default state.
    /// </summary>
    eState forcedState = eState.None;
    eState defaultState = eState.None;

    /// <summary>
    /// Stops the current animation and its effect so the forced state starts on the next Update
    /// instead of after the current one ends.
    /// </summary>
    internal void PlayAnimation(eState state)
    {
        forcedState = state;

        if (curAni != null)
        {
            curAni.Stop();
            curAni = null;
        }
    }

    /// <summary>
    /// While set, this state replaces the random mood choice each time an animation ends; a forced
    /// state still wins.
    /// </summary>
    internal void SetDefaultAnimation(eState state)
    {
        defaultState = state;
    }

    public enum eState
    {
        None,

        InBubble,
        LobbyIdle,
        Idle, // 기본모션
        MunJil,
        Eat,
        EatOver80,
        EatOver99,
        Bath,
        Drug,
        DrugBelow20,
        Charming,


        Laugh,//기쁨(즐거움) 60~80
        Move,// 100 ~ 60
        Bored,// 심심함 30~60
        Irritancy,// 짜증 0~30
        Full,// 포만감 80~100
        Hunger,// 배고픔 0~30
        Bright,// 정신상태 80~100
        Sleepy,// 졸림 0~30
        Clean,// 청결
        Dirt,// 오염된 상태 0~30
        Healthy,// 건강 80~100
        Pain,// 고통 0~30


        Sleeping,
        LevelUp,
        GameIdle,
        GameSuccess,
        GameFail,
        GameFever,
        Awake,
        Max,
    }

    /// <summary>
    /// Swaps only the face slot. Renderer.materials returns a copied array, so it is modified and
    /// assigned back.
    /// </summary>
    public void SetMaterial(Material mat)
    {
        var ms = renderer.materials;
        ms[faceMatIndex] = mat;
        renderer.materials = ms;
    }


    /// <summary>
    /// One playable variant of a state: a body clip, a looping sequence of face materials and an
    /// optional effect, sound and speech line. Play starts it, UpdateFace runs each frame and
    /// IsPlaying reports when its duration is used up.
    /// </summary>
    public class PetAni
    {
        private PetAnimationData data;
        public List<Material> materialList;

        public string eff;
        public GameObject effObj;

        float duration;

        int curidx;
        int lastidx;

        // 누적된 시간
        float curelapsed;

        // 총 진행된 시간
        float totalelapsed;

        /// <summary>
        /// Builds one transparent, gray-tinted material per texList entry from
        /// Model/Texture/&lt;prefix&gt;_&lt;entry&gt;.
        /// </summary>
        public PetAni(PetBase pet, PetAnimationData data)
        {
            this.data = data;
            materialList = new List<Material>(data.texList.Count);

            // An empty effect name leaves eff empty, so Play spawns no effect.
            eff = System.String.IsNullOrEmpty(data.effect) ? System.String.Empty : System.String.Format("Effect/Pet02_S_{0}", data.effect);

            foreach (var tex in data.texList)
            {
                //Load modelTexture
                var str = System.String.Format("Model/Texture/{0}_{1}", pet.textureFaceModelPrefix, tex);

                UnityEngine.Object obj = Resources.Load(str, typeof(Texture));
                Texture modelTexture = obj as Texture;

                //create Materials
                Material material = new Material(Shader.Find("Unlit/Transparent"));
                material.mainTexture = modelTexture;
                material.color = new Color32(145, 145, 145, 255);

                material.name = String.Format("{0}_{1}", pet.textureFaceModelPrefix, tex);

                materialList.Add(material);
            }
        }


        /// <summary>
        /// Steps the face sequence by deltaTime; timeList holds each frame's hold time by index, so
        /// it needs as many entries as materialList. At most one frame advances per call and
        /// leftover time carries over: timings 0.1 and 0.2 with delta 0.15 move to frame 1 with
        /// 0.05 left.
        /// </summary>
        internal void UpdateFace(PetBase pet, float deltaTime)
        {
            // Without frame timings nothing advances, including totalelapsed, which IsPlaying
            // uses.
            if (data.timeList.Count == 0)
            {
                return;
            }

            var eachduration = data.timeList[curidx];

            totalelapsed += deltaTime;
            curelapsed += deltaTime;

            if (curelapsed >= eachduration)
            {
                curelapsed -= eachduration;
                curidx++;

                // Wraps to the first frame so the face loops for the whole clip.
                if (curidx >= materialList.Count)
                {
                    curidx = 0;
                }
            }

            if (lastidx != curidx)
            {
                lastidx = curidx;
                pet.SetMaterial(materialList[curidx]);
            }
        }

        public void Play(PetBase pet)
        {
            curidx = 0;
            curelapsed = 0;
            // lastidx of -1 makes the UpdateFace call below apply frame 0 at once.
            lastidx = -1;
            totalelapsed = 0;

            UpdateFace(pet, 0);

            string anim = data.anim;

            // Falls back to Stand01 when the model lacks the clip named in the table.
            if (!pet.animation.GetClip(anim))
            {
                anim = "Stand01";
            }

            if (pet.animation.GetClip(anim) != null)
            {
                pet.animation.CrossFade(anim, 0.2f);
            }

            // Looping clips have no natural end, so their duration is drawn between durationMin
            // and durationMax; other clips last their clip length.
            if (pet.animation[anim].wrapMode == WrapMode.Loop)
            {
                duration = UnityEngine.Random.Range(data.durationMin, data.durationMax);
            }
            else
            {
                duration = pet.animation[anim].length;
            }

            var effPos = pet.FindEffectPosition(data.effectPos);
            // Reuses the effect anchor when balloon and effect share a name.
            var ballPos = data.effectPos == data.balloonPos ? effPos : pet.FindEffectPosition(data.balloonPos);

            if (!String.IsNullOrEmpty(eff))
            {
                // The new effect is hidden, reset in rotation and scale and parented to the pet so
                // it follows it.
                effObj = Factory.Create(eff, effPos, Vector3.zero, Quaternion.identity, Vector3.one, false);
                effObj.AddComponent<TimedDestroy2>();
                effObj.SetActive(false);
                effObj.transform.rotation = Quaternion.identity;
                effObj.transform.localScale = Vector3.one;
                effObj.transform.parent = pet.transform;
            }

            // Restarts every particle system so the effect plays from its start.
            if (effObj != null)
            {
                effObj.SetActive(true);
                var pss = effObj.GetComponentsInChildren<ParticleSystem>();
                foreach (var ps in pss)
                {
                    ps.Stop();
                    ps.Play();
                }
            }

            int soundidx = 0;

            // With a sound pattern, one of soundnum variants is picked and formatted one-based, so
            // index 0 fills {0} with 1; without one, the index is drawn over the speech lines.
            if (!String.IsNullOrEmpty(data.sound))
            {
                soundidx = UnityEngine.Random.Range(0, data.soundnum);
                var str = String.Format(data.sound, soundidx + 1);
                Sounds.instance.Play(str);
            }
            else
            {
                soundidx = UnityEngine.Random.Range(0, data.speechList.Count);
            }

            if (data.speechList != null && data.speechList.Count > 0)
            {
                // Clamps so a sound index past the speech list reuses the last line; otherwise the
                // line matches the sound variant.
                if (soundidx >= data.speechList.Count)
                {
                    soundidx = data.speechList.Count - 1;
                }

                var text = data.speechList[soundidx];

                if (pet.balloon != null)
                {
                    var pos = ballPos.position + new Vector3(0, 0, -300);
                    pet.balloon.Show(pos, text, pet.speechDuration);
                }
            }
        }

        /// <summary>
        /// Only removes the effect object; clip and face stay until the next animation plays.
        /// </summary>
        public void Stop()
        {
            if (effObj != null)
            {
                GameObject.Destroy(effObj);
            }
        }

        /// <summary>
        /// True until totalelapsed, advanced in UpdateFace, reaches the duration chosen in Play.
        /// </summary>
        public bool IsPlaying()
        {
            return duration > totalelapsed;
        }
    }

    /// <summary>
    /// Returns the child named p, searched recursively once and cached; when no child matches,
    /// mouth is cached and returned for that name.
    /// </summary>
    internal Transform FindEffectPosition(string p)
    {
        Transform tr;

        if (effPoses.TryGetValue(p, out tr))
        {
            return tr;
        }

        tr = UnityHelperStatic.FindChildRecursively(transform, p);

        tr = (tr == null) ? mouth : tr;

        effPoses.Add(p, tr);

        return tr;
    }

    /// <summary>
    /// Spawned models keyed by their PetInfo object, so Create can reuse one instead of loading
    /// again.
    /// </summary>
    static Dictionary<PetInfo, PetBase> petModels = new Dictionary<PetInfo, PetBase>();

    static int MakeKey(PetInfo petinfo)
    {
        return petinfo.petnum * 100 + petinfo.modelSize;
    }

    /// <summary>
    /// A cached live model of the same size is reset to parent's origin and reactivated; one of
    /// another size is destroyed, and dead entries are dropped before a new model is built.
    /// </summary>
    internal static PetBase Create(PetInfo petInfo, Transform parent)
    {
        PetBase existing;

        if (petModels.TryGetValue(petInfo, out existing))
        {
            // Unity objects compare equal to null once destroyed, which catches models destroyed
            // elsewhere.
            if (existing != null && existing.gameObject != null)
            {
                if (existing.modelSize == petInfo.modelSize)
                {
                    existing.transform.parent = parent;
                    existing.transform.localPosition = Vector3.zero;
                    existing.transform.localRotation = Quaternion.identity;
                    existing.transform.localScale = Vector3.one;

                    existing.gameObject.SetActive(true);

                    return existing;
                }
                else
                {
                    GameObject.Destroy(existing.gameObject);
                    petModels.Remove(petInfo);
                }
            }
            else
            {
                petModels.Remove(petInfo);
            }
        }

        // Loads the FBX for this pet and size, then adds a BoxCollider so OnMouseDown receives
        // clicks.
        var petdata = PetDB.GetPetData(petInfo.petnum);
        var name = string.Format("Model/FBX/{0}", petdata.GetModelName(petInfo.modelSize));
        GameObject petModel = Factory.Create(name, parent, Vector3.zero, Quaternion.identity, Vector3.one, true);
        BoxCollider boxCollider = petModel.AddComponent<BoxCollider>();

        // Adds the size-specific subclass and a box sitting on the ground: size 1 is 150 high with
        // center 75, spanning y 0 to 150.
        switch (petInfo.modelSize)
        {
            case 0:
                petModel.AddComponent<Pet1>();
                boxCollider.center = new Vector3(0 , 50 , 0);
                boxCollider.size = new Vector3(100 , 100 , 100);
                break;
            case 1:
                petModel.AddComponent<Pet2>();
                boxCollider.center = new Vector3(0 , 75 , 0);
                boxCollider.size = new Vector3(100 , 150 , 100);
                break;
            case 2:
                petModel.AddComponent<Pet3>();
                boxCollider.center = new Vector3(0 , 100 , 0);
                boxCollider.size = new Vector3(100 , 200 , 100);
                break;
        }

        

        var p = petModel.GetComponent<PetBase>();
        p.petInfo = petInfo;

        // Pets 2 and 3 get an effect at their Point_FX child: spark for size 2, fire otherwise.
        if (petInfo.petnum == 2 || petInfo.petnum == 3)
        {
            var pointFxTr = UnityHelperStatic.FindChildRecursively(p.transform, "Point_FX");
            GameObject ef;

            if (petInfo.modelSize == 2)
            {
                ef = Factory.Create("PetEffect/Pet03L_Spark_Eff", pointFxTr, Vector3.zero, Quaternion.identity, Vector3.one, true);

            }
            else
            {
                ef = Factory.Create("PetEffect/Pet03S_Fire_Eff", pointFxTr, Vector3.zero, Quaternion.identity, Vector3.one, true);
            }
            
            ef.transform.rotation = Quaternion.identity;
        }

        // Lets a later Create tell whether the cached model still matches the requested size.
        p.modelSize = petInfo.modelSize;
        // Keeps the model alive across scene loads so the petModels cache stays usable.
        DontDestroyOnLoad(p.gameObject);

        petModels.Add(petInfo, p);
        // Start has not run yet, so petCostumes is empty and this changes nothing; Start applies
        // the costume itself.
        p.updatePetCostume();
        return p;
    }

    /// <summary>
    /// Unity calls this on click through the BoxCollider; clicks on a sleeping pet are ignored.
    /// </summary>
    void OnMouseDown()
    {
        if (!petInfo.sleeping)
            PlayAnimation(eState.Charming);
    }

    public enum CostumeType
    {
        none = 0,
        type1,
        type2,
        type3,
        type4,
        type5
    }

    // 펫 코스튬. 머리와 몸에 들어간다.
    public class PetCostume
    {
        public Material headMaterial;
        public Material bodyMaterial;


        /// <summary>
        /// Loads head texture &lt;model&gt;_&lt;costume&gt; and body texture
        /// &lt;model&gt;_Body_&lt;costume&gt;, such as Pet02_M_001 and Pet02_M_Body_001, into
        /// self-illuminated gray-tinted materials.
        /// </summary>
        public PetCostume(PetBase pet, string costumeName)
        {
            string headStr;
            string bodyStr;

            // 머리, 몸에 들어갈 메테리아
            string texturePath = "Model/Texture/";
            /* 펫 헤드 코스튬 머터리얼 생성 */
            headStr = string.Format("{0}_{1}", pet.textureModelName, costumeName);
            /* 펫 몸통 코스튬 머터리얼 생성 */                           
            bodyStr = string.Format("{0}_Body_{1}", pet.textureModelName, costumeName);
            UnityEngine.Object headTexture = Resources.Load(texturePath+headStr, typeof(Texture));
            Texture headModelTexture = headTexture as Texture;
            UnityEngine.Object bodyTexture = Resources.Load(texturePath+bodyStr, typeof(Texture));
            Texture bodyModelTexture = bodyTexture as Texture;

            headMaterial = new Material(Shader.Find("Self-Illumin/Diffuse"));
            headMaterial.mainTexture = headModelTexture;
            headMaterial.color = new Color32(169, 169, 169, 255);

            headMaterial.name = headStr;

            bodyMaterial = new Material(Shader.Find("Self-Illumin/Diffuse"));
            bodyMaterial.mainTexture = bodyModelTexture;
            bodyMaterial.color = new Color32(169, 169, 169, 255);

            bodyMaterial.name = bodyStr;

        }
    }

    // 펫 코스튬 변경
    public void updatePetCostume()
    {
        // Values 100 to 124 select by (value - 100) mod 5: 0 is none and 1 to 4 are type1 to
        // type4, so 117 gives type2; 0 and every other value give none.
        if (petInfo.nowpetcolor == 0 || petInfo.nowpetcolor == 100 || petInfo.nowpetcolor == 105 || petInfo.nowpetcolor == 110 || petInfo.nowpetcolor == 115 || petInfo.nowpetcolor == 120)
        {
            ChangeCostume(CostumeType.none);
        }
        else if (petInfo.nowpetcolor == 101 || petInfo.nowpetcolor == 106 || petInfo.nowpetcolor == 111 || petInfo.nowpetcolor == 116 || petInfo.nowpetcolor == 121)
        {
            ChangeCostume(CostumeType.type1);
        } 
        else if (petInfo.nowpetcolor == 102 || petInfo.nowpetcolor == 107 || petInfo.nowpetcolor == 112 || petInfo.nowpetcolor == 117 || petInfo.nowpetcolor == 122)
        {
            ChangeCostume(CostumeType.type2);
        }
        else if (petInfo.nowpetcolor == 103 || petInfo.nowpetcolor == 108 || petInfo.nowpetcolor == 113 || petInfo.nowpetcolor == 118 || petInfo.nowpetcolor == 123)
        {
            ChangeCostume(CostumeType.type3);
        }
        else if (petInfo.nowpetcolor == 104 || petInfo.nowpetcolor == 109 || petInfo.nowpetcolor == 114 || petInfo.nowpetcolor == 119 || petInfo.nowpetcolor == 124)
        {
            ChangeCostume(CostumeType.type4);
        }
        else
        {
            ChangeCostume(CostumeType.none);
        }
    }

    // 선택된 코스틈으로 변경
    public void ChangeCostume(CostumeType eType)
    {
        // Does nothing before Start has built the table; otherwise writes head and body into their
        // slots and assigns the copied array back.
        if (!petCostumes.ContainsKey(eType))
        {
            return;
        }

        var ms = renderer.materials;

        ms[headMatIndex] = petCostumes[eType].headMaterial;
        ms[bodyMatIndex] = petCostumes[eType].bodyMaterial;
        renderer.materials = ms;

    }
}
