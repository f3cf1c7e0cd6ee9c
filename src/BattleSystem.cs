/*
 * Drives a battle stage and shares its settings code with the menu scenes: enemies spawn on timers
 * that shorten as the combo count rises, HP regenerates while a second gauge, PL, drains, and both
 * gauges fill UI images. Start finds scene objects, then loads or creates a save file and three
 * config files in the persistent data folder, each read back field by field in the order it was
 * written. Update then ticks the gauges and both spawn timers, stopping spawns at 100 combo hits,
 * which is when SetComboInt records the stage as cleared. GetBattleSystem gives static access to
 * the instance.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.IO;
using System;
using UnityEngine.UI;

public class BattleSystem : MonoBehaviour
{
    public GameObject AtkEffObj;

    public Transform PlayerHitPos;

    public Transform PlayerPos;
    public Animator PlayerAnim;

    public Player _Player;

    public Transform MonsterMarkPos_L;
    public Transform MonsterMarkPos_R;
    public int MonsterSu;
    /// <summary>
    /// Base spawn interval in seconds; SetMonsterMarkCT cuts it to 80%, 70% or 60% at combo 20, 50
    /// and 80.
    /// </summary>
    public float MaxMonsterMarkCT;
    /// <summary>
    /// Countdown to the next regular spawn. Update only ticks and refills it while it is above
    /// zero, so it must start positive for regular spawning to begin at all.
    /// </summary>
    public float MonsterMarkCT;
    /// <summary>
    /// Countdown for MonsterObjB spawns, which Update runs only in stage 2 or later.
    /// </summary>
    public float MonsterBMarkCT;

    public GameObject[] MonsterObj;
    public GameObject MonsterObjB;
    private int MonsterID;

    /// <summary>
    /// How many MonsterObjB spawns SetMonsterMarkCT_B has made; each combo tier stops spawning at
    /// its own cap.
    /// </summary>
    public int NowMonsterObjB_Int;

    public Transform[] Monster_5_Pos;

    /// <summary>
    /// While true, HP regen, PL decay and both spawn timers stand still.
    /// </summary>
    public bool Htime;

    public MeshRenderer PlayerMesh;

    public MeshRenderer[] PlayerMesh_H;

    //コンボ関連
    public int MyComboInt;
    /// <summary>
    /// Prefab spawned at each combo hit; it needs a TextMesh, whose text SetComboInt sets to the
    /// count.
    /// </summary>
    public GameObject MyComboText;

    private Slider MyBGMSlider;
    private Slider MySESlider;
    private Slider MyVoiSlider;

    public Toggle EasyModeToggle;

    /// <summary>
    /// Copies of the SE and voice slider values are kept here, while the BGM volume goes straight
    /// to the camera's AudioSource.
    /// </summary>
    public float MySE;
    public float MyVoice;
    private AudioSource BGMAS;

    /// <summary>
    /// When both flags are false the scene is a menu: no player lookup, gauges or spawning, and
    /// Update keeps the filter mode in step instead.
    /// </summary>
    public bool BattleStart;
    public bool KaisouMode;

    /// <summary>
    /// Instantiated by GotoTitle and GotoRetry just before the scene changes.
    /// </summary>
    public GameObject MySEObj;
    public float MySECT;

    /// <summary>
    /// PL starts at its serialized value and falls by 1.3 per second; damage raises it by 2.7 times
    /// the damage, and nothing here caps it at MaxPL.
    /// </summary>
    public float MaxHP=200;
    public float NowHP;
    public float MaxPL=200;
    public float NowPL;
    private Image HPImage;
    private Image PLImage;

    /// <summary>
    /// Last values read from or written to the config files. SetConfig_Writer takes the volumes
    /// from the sliders, so these 0.4 start values never reach the file; the easy-mode default of
    /// true does when no toggle exists.
    /// </summary>
    float S_f_BGMVol = 0.4f;
    float S_f_SEVol = 0.4f;
    float S_f_VoiVol = 0.4f;
    bool S_f_EasyMode = true;

    public bool IsGameOver;

    /// <summary>
    /// Highest cleared stage. It is a float because the save file holds a 4-byte float, read back
    /// with ReadSingle.
    /// </summary>
    public float MyStageID;

    public Text MyTaitoruText;
    public Button MyTaitoruButton;

    public Animator[] OverAnim;
    /// <summary>
    /// Kept in MyConfig.dat as a 4-byte int between the voice volume and the filter flag.
    /// </summary>
    public int MyHukuMode=1;

    public int NowStege;
    /// <summary>
    /// Picks the scene GotoGameOver loads: 1 and 3 come from SetDamage_H_1, 2 from SetDamage_H_2;
    /// at 0 nothing loads.
    /// </summary>
    private int NowH_ID;

    /// <summary>
    /// false means Point filtering and true means Trilinear, for every texture in _Texture.
    /// </summary>
    public bool NowFilterModeID;

    public Texture[] _Texture;

    public Image[] MyFilterModeImage;

    /// <summary>
    /// In KaisouMode, SetDamage multiplies each hit by this slider's value.
    /// </summary>
    public Slider MyPL_Range;

    bool StartSetFilterMode = false;

    public Text PLRangeTxt;
    // Use this for initialization
    void Start()
    {
        

        // Battle and KaisouMode scenes need the player and the two gauge images; a menu skips
        // them, so HPImage and PLImage are not assigned there.
        if (BattleStart || KaisouMode)
        {
            PlayerPos = GameObject.Find("Player").GetComponent<Transform>();
            PlayerAnim = GameObject.Find("Player").GetComponent<Animator>();
            _Player = GameObject.Find("Player").GetComponent<Player>();

            HPImage = GameObject.Find("HP_Canvas/HP_Sita _上地").GetComponent<Image>();
            PLImage = GameObject.Find("HP_Canvas/PL_Sita _上地").GetComponent<Image>();

            // HP starts full in each scene; PL is not reset here.
            NowHP = MaxHP;

            // GotoRetry reloads the stage stored here.
            PlayerPrefs.SetInt("NowStege", NowStege);
        }

        // The sliders and the AudioSource must be found before the config files are read, because
        // SetConfig_Read writes straight into them.
        MyBGMSlider = GameObject.Find("SystemButtonCanvas/BGMSlider").GetComponent<Slider>();
        MySESlider = GameObject.Find("SystemButtonCanvas/SESlider").GetComponent<Slider>();
        MyVoiSlider = GameObject.Find("SystemButtonCanvas/VoiceSlider").GetComponent<Slider>();
        BGMAS = GameObject.Find("Main Camera").GetComponent<AudioSource>();

        

        // A missing save file is created holding stage 0, so MyStageID is set before the title
        // button check below.
        if (File.Exists(Application.persistentDataPath + "/MySaveFile.dat") == true)
        {
            Save_SetStageID_Read();
        }
        else
        {
            Save_SetStageID_Writer(0);
        }

        if (File.Exists(Application.persistentDataPath + "/MyConfig.dat") == true)
        {
            SetConfig_Read();
        }
        else
        {
            SetConfig_Writer();
        }

        // MyConfigB.dat is read after MyConfig.dat, so its filter flag replaces the one just read
        // from MyConfig.dat.
        if (File.Exists(Application.persistentDataPath + "/MyConfigB.dat") == true)
        {
            SetConfigB_Read();
        }
        else
        {
            SetConfigB_Writer();
        }

        // Easy mode stays true when this file is new and no toggle is in the scene.
        if (File.Exists(Application.persistentDataPath + "/MyConfigC.dat") == true)
        {
            SetConfigC_Read();
        }
        else
        {
            SetConfigC_Writer();
        }

        // On a menu the title button and text show only once stage 1 or later is recorded; a
        // stored 0 hides both.
        if (BattleStart==false&&KaisouMode==false)
        {
            if (MyStageID < 1)
            {
                MyTaitoruButton.enabled = false;
                MyTaitoruText.enabled = false;
            }
            else
            {
                MyTaitoruButton.enabled = true;
                MyTaitoruText.enabled = true;
            }
        }

        if (IsGameOver == true)
        {
            OverAnim[0].Play("H_A");
        }

    }

    /// <summary>
    /// Applies one filter mode to every texture in _Texture: false gives Point, true gives
    /// Trilinear.
    /// </summary>
    public void SetFilterMode( bool ID)
    {
        if (ID == false)
        {
            for (int i = 0; i < _Texture.Length; i++)
            {
                _Texture[i].filterMode = FilterMode.Point;
            }
        }
        else
        {
            for (int i = 0; i < _Texture.Length; i++)
            {
                _Texture[i].filterMode = FilterMode.Trilinear;
            }
        }
    }

    /// <summary>
    /// Each filter button applies its mode, shows its own indicator image, and records the choice
    /// in NowFilterModeID, which both MyConfig writers save.
    /// </summary>
    public void SetPoint_Button()
    {
        SetFilterMode(false);
        MyFilterModeImage[0].enabled = true;
        MyFilterModeImage[1].enabled = false;
        NowFilterModeID = false;
    }

    public void Trilinear_Button()
    {
        SetFilterMode(true);
        MyFilterModeImage[0].enabled = false;
        MyFilterModeImage[1].enabled =true;
        NowFilterModeID = true;
    }

    /// <summary>
    /// Stores a stage number as a 4-byte float. OpenOrCreate does not truncate, so the four bytes
    /// overwrite the start of an existing file.
    /// </summary>
    public void Save_SetStageID_Writer(int SetStageID)
    {
        FileStream _file = File.Open(Application.persistentDataPath + "/MySaveFile.dat", FileMode.OpenOrCreate, FileAccess.ReadWrite, System.IO.FileShare.ReadWrite);
        BinaryWriter _bw = new BinaryWriter(_file);

        MyStageID = SetStageID;

        _bw.Write(MyStageID);

        _file.Close();
        _bw.Close();
    }

    /// <summary>
    /// Reads the first 4 bytes of the save file as a float; a file shorter than that makes
    /// ReadSingle throw EndOfStreamException.
    /// </summary>
    public void Save_SetStageID_Read()
    {
        FileStream _file = File.Open(Application.persistentDataPath + "/MySaveFile.dat", FileMode.OpenOrCreate, FileAccess.ReadWrite, System.IO.FileShare.ReadWrite);
        BinaryReader _br = new BinaryReader(_file);

        MyStageID = _br.ReadSingle();

        _file.Close();
        _br.Close();
    }

    /// <summary>
    /// The read order must match SetConfig_Writer exactly: three floats, then MyHukuMode, then a
    /// bool. MyHukuMode is an int and is read back as one.
    /// </summary>
    public void SetConfig_Read()
    {
        FileStream _file = File.Open(Application.persistentDataPath + "/MyConfig.dat", FileMode.OpenOrCreate, FileAccess.ReadWrite, System.IO.FileShare.ReadWrite);
        BinaryReader _br = new BinaryReader(_file);

        S_f_BGMVol = _br.ReadSingle();
        // Each value goes to its slider and then to where it is used, so the UI and the audio
        // match the file.
        MyBGMSlider.value = S_f_BGMVol;
        BGMAS.volume = MyBGMSlider.value;

        S_f_SEVol = _br.ReadSingle();
        MySESlider.value = S_f_SEVol;
        MySE = MySESlider.value;

        S_f_VoiVol = _br.ReadSingle();
        MyVoiSlider.value = S_f_VoiVol;
        MyVoice = MyVoiSlider.value;

        MyHukuMode = _br.ReadInt32();

        NowFilterModeID = _br.ReadBoolean();

        _file.Close();
        _br.Close();
    }

    /// <summary>
    /// Writes 17 bytes: three 4-byte floats for BGM, SE and voice volume, a 4-byte int and a 1-byte
    /// bool.
    /// </summary>
    public void SetConfig_Writer()
    {
        FileStream _file = File.Open(Application.persistentDataPath + "/MyConfig.dat", FileMode.OpenOrCreate, FileAccess.ReadWrite, System.IO.FileShare.ReadWrite);
        BinaryWriter _bw = new BinaryWriter(_file);

        S_f_BGMVol = MyBGMSlider.value;
        _bw.Write(S_f_BGMVol);

        S_f_SEVol = MySESlider.value;
        _bw.Write(S_f_SEVol);

        S_f_VoiVol = MyVoiSlider.value;
        _bw.Write(S_f_VoiVol);

        // An int is written here as 4 bytes, and the reader reads an int. Any change must keep
        // both sides in step.
        _bw.Write(MyHukuMode);

        _bw.Write(NowFilterModeID);

        _file.Close();
        _bw.Close();
    }

    /// <summary>
    /// MyConfigB.dat holds only the filter flag as one byte, as written by SetConfigB_Writer.
    /// </summary>
    public void SetConfigB_Read()
    {
        FileStream _file = File.Open(Application.persistentDataPath + "/MyConfigB.dat", FileMode.OpenOrCreate, FileAccess.ReadWrite, System.IO.FileShare.ReadWrite);
        BinaryReader _br = new BinaryReader(_file);

        NowFilterModeID = _br.ReadBoolean();

        _file.Close();
        _br.Close();
    }

    public void SetConfigB_Writer()
    {
        FileStream _file = File.Open(Application.persistentDataPath + "/MyConfigB.dat", FileMode.OpenOrCreate, FileAccess.ReadWrite, System.IO.FileShare.ReadWrite);
        BinaryWriter _bw = new BinaryWriter(_file);

        _bw.Write(NowFilterModeID);

        _file.Close();
        _bw.Close();
    }

    /// <summary>
    /// Reads the easy-mode flag and shows it on the toggle when the scene has one; without a toggle
    /// only S_f_EasyMode changes.
    /// </summary>
    public void SetConfigC_Read()
    {
        FileStream _file = File.Open(Application.persistentDataPath + "/MyConfigC.dat", FileMode.OpenOrCreate, FileAccess.ReadWrite, System.IO.FileShare.ReadWrite);
        BinaryReader _br = new BinaryReader(_file);

        S_f_EasyMode = _br.ReadBoolean();

        if (EasyModeToggle != null)
        {
            EasyModeToggle.isOn = S_f_EasyMode;
        }

        _file.Close();
        _br.Close();
    }

    /// <summary>
    /// With no toggle in the scene, the current easy-mode flag is written, so the next
    /// SetConfigC_Read always finds a bool.
    /// </summary>
    public void SetConfigC_Writer()
    {
        FileStream _file = File.Open(Application.persistentDataPath + "/MyConfigC.dat", FileMode.OpenOrCreate, FileAccess.ReadWrite, System.IO.FileShare.ReadWrite);
        BinaryWriter _bw = new BinaryWriter(_file);

        if (EasyModeToggle != null)
        {
            S_f_EasyMode = EasyModeToggle.isOn;
        }
        _bw.Write(S_f_EasyMode);
        _file.Close();
        _bw.Close();
    }

    /// <summary>
    /// BGM volume is applied to the AudioSource at once; the SE and voice handlers only update
    /// public fields, and nothing is saved until a config writer runs.
    /// </summary>
    public void SetBGMVol()
    {
        BGMAS.volume = MyBGMSlider.value;
        
    }

    public void SetSEVol()
    {
        MySE = MySESlider.value;
        
    }

    public void SetVoiVol()
    {
        MyVoice = MyVoiSlider.value;
        
    }

    /// <summary>
    /// Random.Range with ints excludes its upper bound, so above combo 70 the ID is 0 to 4, and 4
    /// is the only ID Update sends to MarkMonter_B. Example: combo 65 gives 0 to 3, and combo 30 or
    /// less always gives 0.
    /// </summary>
    private void SetMonsterID()
    {
        if (MyComboInt > 70)
        {
            MonsterID = UnityEngine.Random.Range(0, 5);
        }
        else if (MyComboInt > 60)
        {
            MonsterID = UnityEngine.Random.Range(0, 4);
        }
        else if (MyComboInt > 40)
        {
            MonsterID = UnityEngine.Random.Range(0, 3);
        }
        else if (MyComboInt > 30)
        {
            MonsterID = UnityEngine.Random.Range(0, 2);
        }
        else
        {
            MonsterID = 0;
        }
    }

    /// <summary>
    /// Example: with MaxMonsterMarkCT at 2 seconds, combo 55 gives 1.4 seconds and combo 85 gives
    /// 1.2 seconds.
    /// </summary>
    private void SetMonsterMarkCT()
    {
        if (MyComboInt >= 80)
        {
            MonsterMarkCT = MaxMonsterMarkCT * 0.6f;
        }
        else if (MyComboInt >= 50)
        {
            MonsterMarkCT = MaxMonsterMarkCT * 0.7f;
        }
        else if(MyComboInt>=20)
        {
            MonsterMarkCT = MaxMonsterMarkCT * 0.8f;
        }
        else
        {
            MonsterMarkCT = MaxMonsterMarkCT;
        }
    }

    /// <summary>
    /// Update calls this only once MonsterBMarkCT is below zero. Caps on NowMonsterObjB_Int are 1
    /// below combo 20, 2 from 20 to 59 and 3 from 60. From combo 40 up the first spawn leaves the
    /// timer expired, so the next call can spawn again at once and then set a cooldown of 4, 5 or 8
    /// seconds.
    /// </summary>
    private void SetMonsterMarkCT_B()
    {
        if (MyComboInt >= 80)
        {
            if (NowMonsterObjB_Int == 0)
            {
                NowMonsterObjB_Int += 1;
                MarkMonter_A_2();
            }
            else if(MonsterBMarkCT<=0 && NowMonsterObjB_Int<3)
            {
                NowMonsterObjB_Int += 1;
                MarkMonter_A_2();
                MonsterBMarkCT = 4.0f;
            }
        }
        else if (MyComboInt >= 60)
        {
            if (NowMonsterObjB_Int == 0)
            {
                NowMonsterObjB_Int += 1;
                MarkMonter_A_2();
            }
            else if (MonsterBMarkCT <= 0 && NowMonsterObjB_Int < 3)
            {
                NowMonsterObjB_Int += 1;
                MarkMonter_A_2();
                MonsterBMarkCT = 8.0f;
            }
        }
        else if (MyComboInt >= 40)
        {
            if (NowMonsterObjB_Int == 0)
            {
                NowMonsterObjB_Int += 1;
                MarkMonter_A_2();
            }
            else if (MonsterBMarkCT <= 0 && NowMonsterObjB_Int < 2)
            {
                NowMonsterObjB_Int += 1;
                MarkMonter_A_2();
                MonsterBMarkCT = 5.0f;
            }
        }
        else if (MyComboInt >= 20)
        {
            if (MonsterBMarkCT <= 0 && NowMonsterObjB_Int < 2)
            {
                NowMonsterObjB_Int += 1;
                MarkMonter_A_2();
                MonsterBMarkCT = 8.0f;
            }
        }
        else
        {
            if (MonsterBMarkCT <= 0 && NowMonsterObjB_Int < 1)
            {
                NowMonsterObjB_Int += 1;
                MarkMonter_A_2();
                MonsterBMarkCT = 8.0f;
            }
        }
    }

    /// <summary>
    /// Random.Range(-1, 2) returns -1, 0 or 1, so one spawn in three comes from the left mark and
    /// two from the right. Above combo 10 the height is random between -1.3 and 2; otherwise the
    /// spawn sits exactly on the mark.
    /// </summary>
    void MarkMonter_A()
    {
       int SetPos= UnityEngine.Random.Range(-1, 2);
       float SetNowPosY = UnityEngine.Random.Range(-1.3f, 2f);
       GameObject Ob;
       Vector3 V1;

        if (SetPos<0)
        {
            V1 = new Vector3(MonsterMarkPos_L.position.x, SetNowPosY, MonsterMarkPos_L.position.z);

            if (MyComboInt>10)
            {
                Ob = Instantiate(MonsterObj[MonsterID], V1, MonsterObj[MonsterID].transform.rotation) as GameObject;
                
                // A left-side spawn is mirrored with a negative x scale; right-side spawns keep
                // scale 1.
                Ob.transform.localScale = new Vector3(-1, 1, 1);
            }
            else
            {
                Ob = Instantiate(MonsterObj[MonsterID], MonsterMarkPos_L.position, MonsterObj[MonsterID].transform.rotation) as GameObject;
                Ob.transform.localScale = new Vector3(-1, 1, 1);
            }
        }
        else
        {
            V1 = new Vector3(MonsterMarkPos_R.position.x, SetNowPosY, MonsterMarkPos_R.position.z);

            if (MyComboInt > 10)
            {
                Ob = Instantiate(MonsterObj[MonsterID], V1, MonsterObj[MonsterID].transform.rotation) as GameObject;
                Ob.transform.localScale = new Vector3(1, 1, 1);
            }
            else
            {
                Ob = Instantiate(MonsterObj[MonsterID], MonsterMarkPos_R.position, MonsterObj[MonsterID].transform.rotation) as GameObject;
                Ob.transform.localScale = new Vector3(1, 1, 1);
            }
        }
    }

    /// <summary>
    /// Needs at least four Monster_5_Pos entries, since the index is 0 to 3, and a Teki_1_E on
    /// MonsterObj[4]; the chosen index is handed to it as Move_ID.
    /// </summary>
    void MarkMonter_B()
    {
        int SetPos = UnityEngine.Random.Range(0, 4);

        GameObject Ob = Instantiate(MonsterObj[4], Monster_5_Pos[SetPos].position, MonsterObj[4].transform.rotation) as GameObject;
        Teki_1_E TK = Ob.GetComponent<Teki_1_E>();
        TK.Move_ID= SetPos;
    }

    /// <summary>
    /// Places a spawn by the same rules as MarkMonter_A: one in three on the left, random height
    /// only above combo 10.
    /// </summary>
    void MarkMonter_C()
    {
        int SetPos = UnityEngine.Random.Range(-1, 2);
        float SetNowPosY = UnityEngine.Random.Range(-1.3f, 2f);
        GameObject Ob;
        Vector3 V1;

        if (SetPos < 0)
        {
            V1 = new Vector3(MonsterMarkPos_L.position.x, SetNowPosY, MonsterMarkPos_L.position.z);

            if (MyComboInt > 10)
            {
                Ob = Instantiate(MonsterObj[MonsterID], V1, MonsterObj[MonsterID].transform.rotation) as GameObject;

                Ob.transform.localScale = new Vector3(-1, 1, 1);
            }
            else
            {
                Ob = Instantiate(MonsterObj[MonsterID], MonsterMarkPos_L.position, MonsterObj[MonsterID].transform.rotation) as GameObject;
                Ob.transform.localScale = new Vector3(-1, 1, 1);
            }
        }
        else
        {
            V1 = new Vector3(MonsterMarkPos_R.position.x, SetNowPosY, MonsterMarkPos_R.position.z);

            if (MyComboInt > 10)
            {
                Ob = Instantiate(MonsterObj[MonsterID], V1, MonsterObj[MonsterID].transform.rotation) as GameObject;
                Ob.transform.localScale = new Vector3(1, 1, 1);
            }
            else
            {
                Ob = Instantiate(MonsterObj[MonsterID], MonsterMarkPos_R.position, MonsterObj[MonsterID].transform.rotation) as GameObject;
                Ob.transform.localScale = new Vector3(1, 1, 1);
            }
        }
    }

    /// <summary>
    /// Spawns MonsterObjB on a random side and height with no combo check, using the rotation of
    /// MonsterObj[MonsterID].
    /// </summary>
    void MarkMonter_A_2()
    {
        int SetPos = UnityEngine.Random.Range(-1, 2);
        float SetNowPosY = UnityEngine.Random.Range(-1.3f, 2f);
        GameObject Ob;
        Vector3 V1;

        if (SetPos < 0)
        {
            V1 = new Vector3(MonsterMarkPos_L.position.x, SetNowPosY, MonsterMarkPos_L.position.z);

            Ob = Instantiate(MonsterObjB, V1, MonsterObj[MonsterID].transform.rotation) as GameObject;
            Ob.transform.localScale = new Vector3(-1, 1, 1);

        }
        else
        {
            V1 = new Vector3(MonsterMarkPos_R.position.x, SetNowPosY, MonsterMarkPos_R.position.z);

            Ob = Instantiate(MonsterObjB, V1, MonsterObj[MonsterID].transform.rotation) as GameObject;
            Ob.transform.localScale = new Vector3(1, 1, 1);
        }
    }

    /// <summary>
    /// Runs every battle frame from Update. Example: with MaxHP 200, HP at 140 regains 3 per second
    /// and is full after 20 seconds, and PL at 13 drains to 0 in 10 seconds. The fill images update
    /// even during Htime.
    /// </summary>
    private void SetMyHP_PL()
    {
        if (Htime==false)
        {

            // Reaching 0 HP here only sets IsGameOver; SetDamage and SetZeccyouDamage also play
            // the GameOverSprite animation.
            if (NowHP <= 0)
            {
                //自爆
                IsGameOver = true;
            }
            else if (NowHP<MaxHP)
            {
                NowHP += Time.deltaTime*3;
                
                if (NowHP > MaxHP)
                {
                    NowHP = MaxHP;
                }
            }

            if (NowPL >0)
            {
                NowPL -= Time.deltaTime*1.3f;
                if (NowPL < 0)
                {
                    NowPL = 0;
                }
            }

        }

        HPImage.fillAmount = NowHP / MaxHP;
        PLImage.fillAmount = NowPL / MaxPL;
    }

    /// <summary>
    /// Example: D = 30 in easy mode becomes 15, adding 40.5 to PL and taking 10 HP. In KaisouMode
    /// the slider scales after halving, so a value of 2 raises those to 81 and 20.
    /// </summary>
    public void SetDamage(float D)
    {
        if (S_f_EasyMode==true)
        {
            D = D / 2;
        }

        if (KaisouMode==true)
        {
            D = D * MyPL_Range.value;
        }

        NowPL += D*2.7f;
        NowHP -= D / 1.5f;

        if (NowHP <= 0)
        {
            //自爆
            IsGameOver = true;
            GameObject.Find("GameOverSprite").GetComponent<Animator>().Play("ON");
        }
    }

    /// <summary>
    /// A flat hit of 25 HP in easy mode and 60 otherwise, with no PL gain and no KaisouMode
    /// scaling.
    /// </summary>
    public void SetZeccyouDamage()
    {
        if (S_f_EasyMode==true)
        {
            NowHP -= 25;
        }
        else
        {
            NowHP -= 60;
        }
        
        if (NowHP <= 0)
        {
            //自爆
            IsGameOver = true;
            GameObject.Find("GameOverSprite").GetComponent<Animator>().Play("ON");
        }
    }
	// Update is called once per frame
	void Update ()
    {
        // On a menu the filter mode and its indicator images are reapplied every frame from
        // NowFilterModeID, so a value loaded from config shows without a button press.
        if (BattleStart == false&&KaisouMode==false)
        {
            if (NowFilterModeID== false)
            {
                SetFilterMode(false);
                MyFilterModeImage[0].enabled = true;
                MyFilterModeImage[1].enabled = false;

            }else
            {
                SetFilterMode(true);
                MyFilterModeImage[0].enabled = false;
                MyFilterModeImage[1].enabled = true;
            }

        }

        if (BattleStart||KaisouMode)
        {
            SetMyHP_PL();

            if (MySECT > 0)
            {
                MySECT -= Time.deltaTime;
            }

            // The MonsterObjB timer ticks while at or above zero; once below, SetMonsterMarkCT_B
            // runs each frame until it sets a new cooldown or hits its cap. Neither timer runs in
            // KaisouMode alone or from 100 combo on.
            if (MonsterBMarkCT >= 0 && Htime == false && MyComboInt < 100 && BattleStart && NowStege >= 2)
            {
                MonsterBMarkCT -= Time.deltaTime;
            }
            else if(MonsterBMarkCT <=0 && Htime == false && MyComboInt < 100 && BattleStart && NowStege >= 2 && MonsterBMarkCT <= 0)
            {
                SetMonsterMarkCT_B();
            }

            // When the regular timer reaches zero, a new ID and interval are picked first so the
            // spawn reflects the current combo; IDs 0 to 3 use MarkMonter_A and 4 uses
            // MarkMonter_B.
            if (MonsterMarkCT > 0 && Htime == false && MyComboInt < 100&&BattleStart)
            {
                MonsterMarkCT -= Time.deltaTime;

                if (MonsterMarkCT <= 0)
                {
                    SetMonsterID();
                    SetMonsterMarkCT();
                    if(MonsterID < 4)
                    {
                        MarkMonter_A();
                    }
                    else
                    {
                        MarkMonter_B();
                    }
                }
            }
        }

       
	}

    /// <summary>
    /// Places AtkEffObj at the player's hit point with the prefab's own rotation.
    /// </summary>
    public void SetAtkEff()
    {
        Instantiate(AtkEffObj, PlayerHitPos.position, AtkEffObj.transform.rotation);
    }

    /// <summary>
    /// Counts one hit and floats a combo label at V3. The stage ends only on the exact hit that
    /// makes 100.
    /// </summary>
    public void SetComboInt(Vector3 V3)
    {

        MyComboInt += 1;

        GameObject Ob=Instantiate(MyComboText, V3, MyComboText.transform.rotation) as GameObject;
        Ob.GetComponent<TextMesh>().text = MyComboInt + " Combo!";

        if (MyComboInt == 100)
        {
            
            Ob.transform.localScale = new Vector3(1.3f, 1.3f, 1);
            GameObject.Find("END_Canvas").GetComponent<Animator>().Play("On");

            //一面クリア
            if (MyStageID==0)
            {
                // Any first clear records stage 1, even on stage 2 or 3. Each write also updates
                // MyStageID, so the checks below see it: clearing stage 3 with nothing saved
                // writes 1 and then 3.
                Save_SetStageID_Writer(1);
            }
            //二面クリア
            if (MyStageID < 2 && NowStege==2)
            {
                Save_SetStageID_Writer(2);
            }
            //三面クリア
            if (MyStageID < 3 && NowStege == 3)
            {
                Save_SetStageID_Writer(3);
            }
        }
    }

    /// <summary>
    /// Stages 1 and 2 use the first alternate mesh and NowH_ID 1; stage 3 and above use the third
    /// mesh and NowH_ID 3. The normal player mesh is hidden in both cases.
    /// </summary>
    public void SetDamage_H_1()
    {
        if (NowStege < 3)
        {
            NowH_ID = 1;

            PlayerMesh.enabled = false;
            PlayerMesh_H[0].enabled = true;
            PlayerMesh_H[0].GetComponent<Animator>().Play("H_A");
        }
        else
        {
            NowH_ID = 3;

            PlayerMesh.enabled = false;
            PlayerMesh_H[2].enabled = true;
            PlayerMesh_H[2].GetComponent<Animator>().Play("H_A");
        }
    }

    /// <summary>
    /// Always uses the second alternate mesh and NowH_ID 2, whatever the stage.
    /// </summary>
    public void SetDamage_H_2()
    {
        NowH_ID = 2;

        PlayerMesh.enabled = false;
        PlayerMesh_H[1].enabled = true;
        PlayerMesh_H[1].GetComponent<Animator>().Play("H_A");
    }

    //UI
    public void GotoTitle()
    {
        Instantiate(MySEObj);
        SceneManager.LoadScene("Title");
    }

    public void GotoRetry()
    {
        Instantiate(MySEObj);

        // Start stores the stage under this key. Any value other than 1, 2 or 3, including a
        // missing key (0), loads nothing.
        switch (PlayerPrefs.GetInt("NowStege"))
        {
            case 1:
                SceneManager.LoadScene("Stage_1");
                break;

            case 2:
                SceneManager.LoadScene("Stage_2");
                break;

            case 3:
                SceneManager.LoadScene("Stage_3");
                break;
        }

        
    }

    /// <summary>
    /// Chooses the game-over scene from the last SetDamage_H_ call; if neither has run, NowH_ID is
    /// 0 and no scene loads.
    /// </summary>
    public void GotoGameOver()
    {
        switch (NowH_ID)
        {
            case 1:
                SceneManager.LoadScene("GameOver");
                break;

            case 2:
                SceneManager.LoadScene("GameOver2");
                break;

            case 3:
                SceneManager.LoadScene("GameOver3");
                break;
        }
        
    }

    //改造モードのゲージ設定
    public void SetKaisouModePLRangeTxt()
    {
        // The "#.#" format drops the leading zero, so 0.5 becomes ".5" and the prepended "0" gives
        // "0.5x"; from 1 up, 1.5 shows as "1.5x".
        if (MyPL_Range.value < 1)
        {
            PLRangeTxt.text = "0" + MyPL_Range.value.ToString("#.#") + "x";
        }
        else
        {
            PLRangeTxt.text = MyPL_Range.value.ToString("#.#") + "x";
        }
    }

    #region BattleSystem関数取得用
    public static BattleSystem _BattleSystem;
    /// <summary>
    /// Looks up the object named "BattleSystem" on first use and caches it; after a scene change
    /// Unity's null check treats the destroyed instance as null, so it is looked up again.
    /// </summary>
    public static BattleSystem GetBattleSystem
    {
        get
        {
            if (_BattleSystem == null)
            {
                GameObject ob = GameObject.Find("BattleSystem");
                _BattleSystem = ob.GetComponent<BattleSystem>();
            }
            return _BattleSystem;
        }
    }
    #endregion
}
