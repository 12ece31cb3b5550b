using UnityEngine;

public class PetListDlg : ScriptBase {

	string[] lines;//csv 파일 불러오기용

	//페이지 표시 / 출력
	public int pages = 1;

	//<이건 pet_nn_mm에 붙어있는 pet_desc 프리팹에붙어있어야 할 자료들
	Link<Transform> arrowLeft = new Link<Transform>("Arrows/BtnLeft");
	//좌
	Link<Transform> arrowRight = new Link<Transform>("Arrows/BtnRight");
	//우
	Link<Transform> petList_01 = new Link<Transform>("PetLists/PetList_01");
	//1
	Link<Transform> petList_02 = new Link<Transform>("PetLists/PetList_02");
	//2
	Link<Transform> petList_03 = new Link<Transform>("PetLists/PetList_03");
	//3
	Link<Transform> petdesc_pet_01_01 = new Link<Transform>("PetDesc/Pet_01_01");
	//petdesc
	Link<UITextMesh> name = new Link<UITextMesh>("PetDesc/Pet_01_01/Texts/Name");
	//name
	Link<UITextMesh> level = new Link<UITextMesh>("PetDesc/Pet_01_01/Texts/Level");
	//레벨
	Link<UITextMesh> exp = new Link<UITextMesh>("PetDesc/Pet_01_01/Texts/Exp");
	//경험치
	Link<UITextMesh> desc = new Link<UITextMesh>("PetDesc/Pet_01_01/Texts/Desc");
	//효과 설명글
	Link<UITextMesh> desc_01 = new Link<UITextMesh>("PetDesc/Pet_01_01/Texts/Desc_01");
	//후효과
	Link<tk2dSprite> petimage = new Link<tk2dSprite>("PetDesc/Pet_01_01/PetImage");
	//펫이미지
	Link<tk2dSprite> petskillicon = new Link<tk2dSprite>("PetDesc/Pet_01_01/PetSkillIcon");
	//펫 스킬아이콘
	//>이건 pet_nn_mm에 붙어있는 pet_desc 프리팹에붙어있어야 할 자료들

	// Use this for initialization
	void Start () {

		//페이지 표시
		pagesChang();
	}
	
	// Update is called once per frame
	void Update () {
	
	}



	void BtnLeft_Pressed()
	{
		// pages stays within 1 to 3: Left stops at 1, Right at 3.
		pages = pages - 1;
		if ( pages <= 0 )
		{
			pages = 1;
		}
		pagesChang();
	}



	void BtnRight_Pressed()
	{
		pages = pages + 1;
		if ( pages >= 3 )
		{
			pages = 3;
		}
		pagesChang();
	}



	void pagesChang()
	{
		// Any value other than 1 or 2 shows page 3. The arrow pointing past either end is hidden.
		if ( pages == 1 )
		{
			Show(petList_01, true);
			Show(petList_02, false);
			Show(petList_03, false);
			Show(arrowLeft, false);
			Show(arrowRight, true);
		}
		else if ( pages == 2 )
		{
			Show(petList_01, false);
			Show(petList_02, true);
			Show(petList_03, false);
			Show(arrowLeft, true);
			Show(arrowRight, true);
		}
		else
		{
			Show(petList_01, false);
			Show(petList_02, false);
			Show(petList_03, true);
			Show(arrowLeft, true);
			Show(arrowRight, false);
		}
	}



	//close 버튼
	void BtnClose_Pressed()
	{
		Dialog.Close( gameObject );
	}

	void Pet_01_01_Pressed()
	{
		Show(petdesc_pet_01_01, true);
		// Button Pet_NN_MM passes NN-1 as petnum and MM-1 as modelsize, as strings matched against
		// the CSV text.
		petlistsetting("0", "0");
	}
	void Pet_01_02_Pressed()
	{
		Show(petdesc_pet_01_01, true);
		petlistsetting("0", "1");
	}
	void Pet_01_03_Pressed()
	{
		Show(petdesc_pet_01_01, true);
		petlistsetting("0", "2");
	}
	void Pet_02_01_Pressed()
	{
		Show(petdesc_pet_01_01, true);
		petlistsetting("1", "0");
	}
	void Pet_02_02_Pressed()
	{
		Show(petdesc_pet_01_01, true);
		petlistsetting("1", "1");
	}
	void Pet_02_03_Pressed()
	{
		Show(petdesc_pet_01_01, true);
		petlistsetting("1", "2");
	}
	void Pet_03_01_Pressed()
	{
		Show(petdesc_pet_01_01, true);
		petlistsetting("2", "0");
	}
	void Pet_03_02_Pressed()
	{
		Show(petdesc_pet_01_01, true);
		petlistsetting("2", "1");
	}
	void Pet_03_03_Pressed()
	{
		Show(petdesc_pet_01_01, true);
		petlistsetting("2", "2");
	}
	void Pet_04_01_Pressed()
	{
		Show(petdesc_pet_01_01, true);
		petlistsetting("3", "0");
	}
	void Pet_04_02_Pressed()
	{
		Show(petdesc_pet_01_01, true);
		petlistsetting("3", "1");
	}
	void Pet_04_03_Pressed()
	{
		Show(petdesc_pet_01_01, true);
		petlistsetting("3", "2");
	}
	void Pet_05_01_Pressed()
	{
		Show(petdesc_pet_01_01, true);
		petlistsetting("4", "0");
	}
	void Pet_05_02_Pressed()
	{
		Show(petdesc_pet_01_01, true);
		petlistsetting("4", "1");
	}
	void Pet_05_03_Pressed()
	{
		Show(petdesc_pet_01_01, true);
		petlistsetting("4", "2");
	}



	//petlistsetting이 실행될때
	void petlistsetting( string petnum, string modelsize )
	{
		// Loads the CSV on first use; lines is null until then.
		LoadPetDescTxt();

		DalleRix.PetInfo petInfo = SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.PetInfo;
		// Starts at 1 to skip the header row. Every matching row is applied, so the last match
		// wins.
		for(int i = 1; i < lines.GetLength(0); i++)
		{
			string[] values = DalleRix.CSVReader.SplitCsvLine(lines[i]);
			//-petnum은 csv에 있는 pet 번호와
			//-modelsize는 csv에 있는 modelsize번호가 일치
			if( petnum == values[1] && modelsize == values[2] )
			{
				//위의 if문을 실행시키면 if에 입력되어 있는 csv에 petdesc의 형식을
				//settingcommit함수(함수에 정해져 있는 정렬에 따라
				//PetListDsc프리팹에 존재하는 UI에 각각 대입
				string[] petdescrow = DalleRix.CSVReader.SplitCsvLine(lines[i]);
				settingcommit( petdescrow );
			}
		}
	}



	void settingcommit( string[] petdescrow )
	{
		// The row needs at least 11 fields, up to index 10. Level comes from column 5 and exp from
		// column 4.
		this.Get<UITextMesh>(name).text = petdescrow[3];
		this.Get<UITextMesh>(name).Commit();
		//petdescrow[3]은 CSV 항목상 펫의 아름

		this.Get<UITextMesh>(level).text = petdescrow[5];
		this.Get<UITextMesh>(level).Commit();
		//petdescrow[5]은 CSV 항목상 펫의 레벨

		this.Get<UITextMesh>(exp).text = petdescrow[4];
		this.Get<UITextMesh>(exp).Commit();
		//petdescrow[4]는 CSV 항목상 펫의 경험치

		//"\n"을 글자 \n문자로 바꿔줌
		string descTemp = petdescrow[7];
		string descResult = descTemp.Replace( "\\n", "\n" );
		this.Get<UITextMesh>(desc).text = descResult;
		this.Get<UITextMesh>(desc).Commit();
		//petdescrow[7]은 CSV 항목상 펫의 설명

		this.Get<UITextMesh>(desc_01).text = petdescrow[8];
		this.Get<UITextMesh>(desc_01).Commit();
		//petdescrow[8]은 CSV 항목상 펫의 후효과

		this.Get<tk2dSprite>(petskillicon).spriteId = this.Get<tk2dSprite>(petskillicon).GetSpriteIdByName(petdescrow[9]);
		//petdescrow[9]는 CSV 항목상 펫의 스킬 이미지 파일

		this.Get<tk2dSprite>(petimage).spriteId = this.Get<tk2dSprite>(petimage).GetSpriteIdByName(petdescrow[10]);
		//petdescrow[10]은 CSV 항목상 펫의 실제 이미지 파일
	}



	void LoadPetDescTxt()
	{
		// Loaded once per dialog instance, so a later language change is not picked up here.
		if( lines != null ) return;

		// If the resource is missing, textAsset stays null and reading .text throws.
		TextAsset textAsset = null;
		// LOCAL.CH loads petdesc_ch; every other language, EN included, loads petdesc.
		if (LocalSettings.localLanguage == LocalSettings.LOCAL.CH)
		{
			textAsset = Resources.Load("txt/petdesc_ch") as TextAsset;
		}

		else if( LocalSettings.localLanguage == LocalSettings.LOCAL.EN )
		{
			textAsset = Resources.Load( "txt/petdesc" ) as TextAsset;
		}

		else
		{
			textAsset = Resources.Load( "txt/petdesc" ) as TextAsset;
		}

		//줄별로 텍스트 제공..
		lines = textAsset.text.Split( new char[] {'\n'} );
	}

}
