using UnityEngine;
using System.Collections;

/// <summary>
/// プレイヤーの状態を管理するクラス
/// </summary>
public class MyStatus : MonoBehaviour
{
	/// <summary>
	/// 商品一覧ページの戦利品通知用パーティクル
	/// </summary>
	public GameObject prizeEffect;
	
	/// <summary>
	/// ゲーム開始状態
	/// </summary>
	public bool isGameStart = false;
	
	/// <summary>
	/// プレイヤーのコイン所有枚数
	/// </summary>
	public int coinCount ;
	
	/// <summary>
	/// プレイヤーが現在最大所有出来るコイン枚数
	/// </summary>
	public int myCoinMax;
	/// <summary>
	/// コインの自動加算の間隔
	/// </summary>
	public float coinAddInterval = 10.0f;
	/// <summary>
	/// Coins made into pieces that wait in the flick shooter's stock, not yet thrown.
	/// </summary>
	public int stockCoinCount;
	/// <summary>
	/// 自動加算のためにキャプチャした現在までの経過時間
	/// </summary>
	public float coinAddNowTime;

	/// <summary>
	/// プレイヤーLvUpしたときに表示されるロゴ
	/// </summary>
	public GameObject lvupLogo;
	/// <summary>
	/// アイテム番号
	/// </summary>
	public enum ItemType{
		Plate = 0,
		Rice ,
		Topping
	};
	
	/// <summary>
	/// プレイヤーのレベルアップ時に渡されるボーナスのGameobject
	/// </summary>
	public GameObject lvUpBonus;
	
	/// <summary>
	/// プレイヤーのLv表示文字のオブジェクト
	/// </summary>
	public GameObject lvDisplay;
	/// <summary>
	/// Starting coin count and the base of the coin cap; level n caps at 200 + (n-1)*20, so level 3
	/// holds 240.
	/// </summary>
	int iniCoin = 200;
	/// <summary>
	/// Lv辺りのコインの増加量
	/// </summary>
	int addCoinPerLv = 20;
	
	/// <summary>
	/// プレイヤーレベルアップ表現のパーティクルオブジェクト
	/// </summary>
	public ParticleSystem lvUpEffect;
	public Material[] effectMaterials;
	/// <summary>
	/// プレイヤーレベルアップ表現のためのタイマー
	/// </summary>
	float effectTimer;
	
	/// <summary>
	/// プレイヤーレベル
	/// </summary>
	public int myLv = 1 ;
	/// <summary>
	/// プレイヤー自己経験値
	/// </summary>
	public float myExp = 0.0f;

	/// <summary>
	/// プレイヤー自己経験値の量を表現するゲージのオブジェクト
	/// </summary>
	public GameObject expGauge;
	/// <summary>
	/// While true, Update pins the gauge at local y 0 instead of tracking the experience ratio, so
	/// the iTween scale and move effects are not overwritten.
	/// </summary>
	bool isGaugeEffect = false;
	/// <summary>
	/// Never assigned or read.
	/// </summary>
	float expMaxPos;
	/// <summary>
	/// Experience needed for the next level, always myLv * needExpUnit; level 4 needs 40.
	/// </summary>
	public int nextMyLvExp;
	/// <summary>
	/// プレイヤーレベルによる必要経験値の倍率を表す係数
	/// </summary>
	int needExpUnit = 10;

	/// <summary>
	/// 獲得コイン枚数
	/// </summary>
	public int[] coinSuccessList = new int[3];
	/// <summary>
	/// 失敗獲得コイン枚数
	/// </summary>
	public int[] coinFailureList = new int[3];
	/// <summary>
	/// Not saved or loaded, unlike the success and failure lists.
	/// </summary>
	public int[] coinShootList = new int[3];

	/// <summary>
	/// 戦利品の対象オブジェクト群
	/// </summary>
	public GameObject[] prizeList = new GameObject[16];

	/// <summary>
	/// 爆発用のオブジェクト
	/// </summary>
	public GameObject explodeObj;
	/// <summary>
	/// コイン残量表示のオブジェクト
	/// </summary>
	public GameObject syariObj;
	/// <summary>
	/// コイン加算時のエフェクトオブジェクト
	/// </summary>
	public GameObject chargeEffect;
	
	/// <summary>
	/// 最大射的距離
	/// </summary>
	public float distanceMax ;
	/// <summary>
	/// 最小射的距離
	/// </summary>
	public float distanceMin = 999.0f;

	/// <summary>
	/// コインを投げた回数
	/// </summary>
	public int shootCount;
	/// <summary>
	/// タイショウへコインが成功した回数
	/// </summary>
	public int hitCount;
	/// <summary>
	/// プレイ時間の総和
	/// </summary>
	public float totalTime;
	
	/// <summary>
	/// コイン加算エフェクトの継続時間
	/// </summary>
	public float chargeEffectTime;
	
	/// <summary>
	/// iTweenによるLv表示の回転表現時の引数
	/// </summary>
	Hashtable rot360 = new Hashtable();
	/// <summary>
	/// iTweenによるバーの拡大表現 1 の引数
	/// </summary>
	Hashtable gaugeEffect1 = new Hashtable();
	/// <summary>
	/// iTweenによるバーの拡大表現 2 の引数
	/// </summary>
	Hashtable gaugeEffect2 = new Hashtable();
	/// <summary>
	/// iTweenによるバーの拡大表現 3 の引数
	/// </summary>
	Hashtable gaugeEffect3 = new Hashtable();
	/// <summary>
	/// iTweenによるバーのShake表現時の引数
	/// </summary>
	Hashtable gaugeShake = new Hashtable();
	
	/// <summary>
	/// 初期化 保存状態に合わせて適応する値を決める
	/// </summary>
	void Awake()
	{
		// Must run before the effect material is picked below, since that index depends on the
		// loaded level.
		loadInit();
		
		isGameStart = false;
		rot360.Add("y", 360);rot360.Add("islocal",true);rot360.Add("time",0.7);    
		
		gaugeEffect1.Add("y",0.7);gaugeEffect1.Add("time",1.5);gaugeEffect1.Add("islocal",true);
		gaugeEffect1.Add("oncomplete","e1Complete");gaugeEffect1.Add("onCompleteTarget",this.gameObject);
		
		gaugeEffect2.Add("y",1);gaugeEffect2.Add("time",0.8);gaugeEffect2.Add("islocal",true);
		gaugeEffect2.Add("easetype",iTween.EaseType.easeInExpo);
		gaugeEffect2.Add("oncomplete","e2Complete");gaugeEffect2.Add("onCompleteTarget",this.gameObject);
		
		gaugeEffect3.Add("y",0.6);gaugeEffect3.Add("time",1);gaugeEffect3.Add("islocal",true);gaugeEffect3.Add("delay",2);
		gaugeEffect3.Add("oncomplete","e3Complete");gaugeEffect3.Add("onCompleteTarget",this.gameObject);
		
		gaugeShake.Add ("x", 0.02f); gaugeShake.Add ("looptype", iTween.LoopType.pingPong);
		
		// Material cycles every five levels; level 12 with three materials picks index (12/5)%3 =
		// 2.
		lvUpEffect.renderer.material = effectMaterials[(myLv/5)%effectMaterials.Length];
		effectTimer = 10.0f;
	}
	
	/// <summary>
	/// 保存状態をチェック
	/// </summary>
	void loadInit()
	{
		// Only a value of 1 means a save exists; any other value resets to a new game.
		if(PlayerPrefs.GetInt("Save") == 1)
			loadData();
		else
		{
			coinCount = iniCoin;
			myCoinMax = iniCoin;
			myLv = 1;
			myExp = 0;
			for(int i=0 ; i < 3 ; i++)
			{
				coinSuccessList[i] = 0;
				coinFailureList[i] = 0;
			}
			distanceMax = 0;
			distanceMin = 999;
			shootCount = 0;
			hitCount = 0;
			nextMyLvExp = myLv * needExpUnit;
		}
	}
	
	/// <summary>
	/// 保存された状態をロード
	/// </summary>
	void loadData()
	{
		coinCount = PlayerPrefs.GetInt("CoinCount");
		myCoinMax = PlayerPrefs.GetInt("MyCoinMax");
		myLv = PlayerPrefs.GetInt("MyLv");
		myExp = PlayerPrefs.GetFloat("MyExp");
		for(int i=0 ; i < 3 ; i++)
		{
			coinSuccessList[i] = PlayerPrefs.GetInt("CoinSuccess_"+i);
			coinFailureList[i ]= PlayerPrefs.GetInt("CoinFailure_"+i);
		}
		distanceMax = PlayerPrefs.GetFloat("DistanceMax");
		distanceMin = PlayerPrefs.GetFloat("DistanceMin");
		shootCount = PlayerPrefs.GetInt("ShootCount");
		hitCount = PlayerPrefs.GetInt("HitCount");
		// totalTime is not reset in the new-game branch, so a fresh game keeps the inspector
		// value.
		totalTime = PlayerPrefs.GetFloat("TotalTime");
		nextMyLvExp = myLv * needExpUnit;
	}

	/// <summary>
	/// Grants one coin per whole minute since the last save, capped by addCoin at myCoinMax.
	/// </summary>
	public void logoutBonus()
	{
		if(PlayerPrefs.GetString("LastPlayTime") != string.Empty)
		{
			long logoutTime = long.Parse(PlayerPrefs.GetString("LastPlayTime"));
			
			// FILETIME ticks are 100 ns, so dividing by 10,000,000 gives seconds, then by 60 gives
			// minutes; 90 minutes away gives 90 coins.
			int sa = (int) ((System.DateTime.Now.ToFileTimeUtc () - logoutTime) / 10000000)/ 60;
			// Abs turns a clock set backwards into a positive bonus as well.
			addCoin ((int)Mathf.Abs(sa));
		}
	}
	

	/// <summary>
	/// 現在のゲーム状態を保存
	/// </summary>
	void saveData()
	{
		PlayerPrefs.SetInt("Save" , 1);
		PlayerPrefs.SetInt("CoinCount", coinCount);
		PlayerPrefs.SetInt("MyCoinMax", myCoinMax);
		PlayerPrefs.SetInt("MyLv", myLv);
		PlayerPrefs.SetFloat("MyExp", myExp);
		for(int i=0 ; i < 3 ; i++)
		{
			PlayerPrefs.SetInt("CoinSuccess_"+i, coinSuccessList[i]);
			PlayerPrefs.SetInt("CoinFailure_"+i, coinFailureList[i]);
		}
		PlayerPrefs.SetFloat("DistanceMax", distanceMax);
		PlayerPrefs.SetFloat("DistanceMin", distanceMin);
		PlayerPrefs.SetInt("ShootCount", shootCount);
		PlayerPrefs.SetInt("HitCount", hitCount);
		PlayerPrefs.SetFloat("TotalTime", totalTime);

		// Stored as a string because PlayerPrefs has no long setter; logoutBonus parses it back.
		PlayerPrefs.SetString("LastPlayTime",System.DateTime.Now.ToFileTimeUtc().ToString());
	}

	void Start()
	{

		// Reveals every prize earned so far: level 10 calls 0, 1 and 2, and prizeApper ignores 0.
		for(int i=0; i <=(myLv/5) ; i++)
		{
			prizeApper(i);
		}

		iTween.ShakeScale(expGauge, gaugeShake);
	}
	
	/// <summary>
	/// ゲーム時間であれば常時行う処理
	/// </summary>
	void Update () 
	{
		//isGameStartがfalseならゲーム時間の経過は無い
		
		if(isGameStart)
		{
			totalTime += Time.deltaTime;
		
			// Lvの経験値に達したらLvアップ
			if(myExp >= nextMyLvExp)
				myLvUp();

			//コインの上限に達していなければ、
			if(myCoinMax > coinCount)
			{
				//現在までの時間に加算
				coinAddNowTime += Time.deltaTime;
				//up用の単位時間を越えればコインアップ 
				if(coinAddInterval < coinAddNowTime)
				{
					addCoin (1);
					//up用タイマーをリセット
					coinAddNowTime = 0;
				}
			}
			else
			{
				//コインの上限に達していれば巻き戻し
				coinAddNowTime = 0;
			}
								 
			//レベルアップのエフェクトトータル時間が有効であれば残時間を減らす 
			if(effectTimer > 0.0f)
			{
				//パーティクルが再生中でなければ再生
				if(!lvUpEffect.isPlaying)
					lvUpEffect.Play();
				
				effectTimer -= Time.deltaTime;
			}
			else
			{
				//そうでなければ終了
				lvUpEffect.Stop();
			}
			// Runs every frame while the game is on, so progress and the last play time are always
			// current.
			saveData();
		}
		
		//ゲージ演出中はゲージを固定位置に置く
		if(isGaugeEffect)
		{
			expGauge.transform.localPosition = new Vector3(0.0f,0.0f,expGauge.transform.localPosition.z);
		}
		//それ以外は経験値の割合に合わせてゲージの高さを決める
		else
			expGauge.transform.localPosition = new Vector3(0.0f,0.6f*(1-myExp/nextMyLvExp),expGauge.transform.localPosition.z);
		
		//自分の最大所有数から割り当てた比にゲージの全体値を合わせる
		syariObj.transform.localPosition = new Vector3(0.0f,0.0f,-26.8f + 12.0f * ((float) coinCount / myCoinMax));
		
		//コイン加算エフェクトの消去タイマー処理
		if(chargeEffectTime > 0.0f)
			chargeEffectTime -= Time.deltaTime;
		
		//時間が有効であればパーティクルを出す、なければパーティクルを消す 
		if(chargeEffectTime > 0.0f && !chargeEffect.particleEmitter.emit)
		{
			chargeEffect.particleEmitter.emit = true;
		}
		
		else if(chargeEffectTime <= 0.0f)
		{
			chargeEffectTime = 0.0f;
			chargeEffect.particleEmitter.emit = false;
		}
	}
	
	/// <summary>
	/// プレイヤー所有コインを加算
	/// </summary>
	/// <param name='addCoin'>
	/// Add coin.
	/// </param>
	public void addCoin(int addCoin)
	{
		coinCount += addCoin;
		if(coinCount > myCoinMax)
			coinCount = myCoinMax;
		
		// Any coin gain, even zero, shows the charge particles for two seconds.
		chargeEffectTime = 2.0f;
	}
	
	/// <summary>
	/// プレイヤーのコイン射的距離を保存
	/// </summary>
	/// <param name='_distance'>
	/// _distance.
	/// </param>
	public void setDistance(float _distance)
	{
		if(_distance > distanceMax)
			distanceMax = _distance;
		
		if(_distance < distanceMin)
			distanceMin = _distance;
	}
	
	/// <summary>
	/// プレイヤーレベルアップ時の処理
	/// </summary>
	public void myLvUp()
	{
		Debug.Log("LvUp!!"+myLv+"->" + (myLv+1));
		iTween.RotateAdd(lvDisplay, rot360);
		
		// Carries surplus experience into the next level; Update checks again next frame, so a
		// large gain levels up once per frame.
		myExp -= myLv*needExpUnit;
		//レベルアップ
		myLv += 1;
		
		// Cap is recomputed from the level, not incremented, so it stays consistent with the saved
		// level.
		myCoinMax = iniCoin+(myLv-1)*addCoinPerLv;
		nextMyLvExp = myLv * needExpUnit;
		
		// レベルアップの景品コイン渡し
		Instantiate(lvUpBonus , lvUpBonus.transform.position,lvUpBonus.transform.rotation);
		Instantiate (lvupLogo);
		// A level-up refills coins to the new cap.
		addCoin(myCoinMax);
		
		//5Lv ごとに戦利品を追加
		prizeApper(myLv/5);
		if (myLv % 5 == 0)
		{
			//こっちは景品画面での炎エフェクト用
			lvUpEffect.renderer.material = effectMaterials[(myLv/5)%effectMaterials.Length];
			effectTimer = 10.0f;
		}

		iTween.ScaleTo(expGauge,gaugeEffect1);
		isGaugeEffect = true;
	}
	
	/// <summary>
	/// まぐろコインを大将に着弾させた時の通知
	/// </summary>
	public void maguroKillSE()
	{
		this.gameObject.audio.Play();
	}
	
	public void stageLvUp()
	{
	}
	
	/// <summary>
	/// 戦利品の出現
	/// </summary>
	/// <param name='no'>
	/// アイテム番号
	/// </param>
	private void prizeApper(int no)
	{
		// With 16 prizes, no 16 passes this check and reads prizeList[15]; 17 and above return.
		if(prizeList.Length < no)
			return;
		
		if(no > 0)
			if(!prizeList[no-1].active)
		{
	
			prizeList[no-1].SetActiveRecursively(true);
		
			MeshFilter meshFilter = (MeshFilter)prizeList[no-1].GetComponent(typeof(MeshFilter));
		
			//何番の柄かを指定するのかを計算
			int pos_X = (no-1)%4;
			// Grid cell in a 4x4 atlas: no 6 gives pos_X 1, pos_Y 1, column 0.25 to 0.5 and row
			// 0.5 to 0.75.
			int pos_Y = (no-1)/4;
		
			//1商品絵柄を1/16 running animation と同じ発想でずらす
			//平面オブジェクトなのでUV変形でずらす
			Vector2[] uvs = new Vector2[4];
			uvs[0] = new Vector2(0.25f*pos_Y , 0.25f*(3-pos_X) );
			uvs[1] = new Vector2(0.25f*(pos_Y+1) , 0.25f*(4-pos_X)  );
			uvs[2] = new Vector2(0.25f*(pos_Y+1)  ,0.25f*(3-pos_X) );
			uvs[3] = new Vector2(0.25f*pos_Y  , 0.25f*(4-pos_X) );	
			meshFilter.mesh.uv = uvs;
		
			// Skips the notification particles when prizes are restored in Start before play
			// begins.
			if (isGameStart)
				Instantiate(prizeEffect, prizeList[no-1].transform.position, Quaternion.identity);
		}
	}
	
	/// <summary>
	/// ゲージの拡大完了通知
	/// </summary>
	void e1Complete()
	{
		Debug.Log("e1Complete"); 
		// Second stage of the level-up gauge effect, chained through iTween oncomplete.
		iTween.ScaleTo(expGauge,gaugeEffect2);
	}
	
	/// <summary>
	/// ゲージの拡大完了通知
	/// </summary>
	void e2Complete()
	{
		
		Debug.Log("e2Complete");	
		//新ゲージはやや遅れて出現 
		iTween.MoveTo(expGauge,gaugeEffect3);
		//爆発エフェクト
		GameObject explodeObjA = Instantiate(explodeObj, new Vector3(105.0f ,35.0f ,145.0f), explodeObj.transform.rotation) as GameObject;
		Detonator detonator = explodeObjA.GetComponent("Detonator") as Detonator;
		detonator.Explode ();

		expGauge.audio.Play();
		
		//e3へ
	}
	
	/// <summary>
	/// ゲージの出現
	/// </summary>
	void e3Complete()
	{
		
		Debug.Log("e3Complete");	
		// Returns gauge position control to the experience ratio in Update.
		isGaugeEffect = false;
	}
	
}
