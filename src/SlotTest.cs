/*
 * Scrolls a reel texture vertically by driving its UV offset from a command table. lotStart picks
 * a random stop cell and enters Start. Each frame, SlotStart runs table commands until it reaches
 * a speed value, then moves the offset by that speed. Ramp sections hold each speed for several
 * frames, the loop section repeats, adjust runs until the stop target is reached, and STOP resets
 * the table.
 */
using UnityEngine;

public class SlotTest : MonoBehaviour {

	//スロットの状態
	public enum SlotState{
		
		Stop,
		Start,
		Loop,
		EndStart,
		End,
	};

	//スロット状態保持用
	SlotState state;

	public float cellSizeY = 64;  // 1コマのサイズ(現在は２５６×６４)
	public float totalCells = 16;  // 全体のコマ数
	public float viewCellCount = 3; // 表示数
	public bool isAutoStop = true;

	public int reduceCell = 5;
	public int accelCell = 5;
	const float speed = 32;

#region スロットテーブル
	//テーブルの命令
	const int LOOP	= -101;
	const int STOP	= -102;
	const int ACCEL = -103;
	const int REDUCE= -104;
	const int END	= -105;
	const int ADJUST= -106;

	float[] moveTbl = new float[]{
		
		ACCEL,		0.2f*speed,		0.4f*speed,		0.6f*speed,		0.8f*speed,			END,
		LOOP,	10,	3,10,	speed,speed,speed,speed,	END,
		ADJUST,
		speed, 		END,
		REDUCE,		0.8f*speed,		0.6f*speed,		0.4f*speed,		0.2f*speed,			STOP,
	};
#endregion
	
	Vector2 move;
	int frame;
	
	float endNo;
	
	
	bool isReduce;	//減速中かどうか
	bool isAccel;	//増速中かどうか

	//加減速するスピード
	int slipCell;	//増減速するセル数
	int slipCount;
	
	bool isLoop;	//ループ中かどうか
	
	int loopStart;
	int loopEnd;
	int loopMax;
	int loopCount;
	
	
	//自動ルーレットではUVのオフセットが整数値になるまで調整する必要があります。
	//なので、オート終了モードの場合はターゲットの値をセルのオフセットで指定してあげることで調整が可能になってます
	bool isAdjust;
	float targetPosY;
	
	void Awake () {

		// Shows viewCellCount of the totalCells rows at once, which is 3/16 of the texture height
		// with the defaults.
		Vector2 size = new Vector2(1.0f,viewCellCount / totalCells); 
		renderer.material.SetTextureScale("_MainTex",size);
	}
	
	void Update () {
		
		switch(state)
		{
		case SlotState.Stop:
			break;
			
		case SlotState.Start:
			SlotStart ();
			break;
		}
	}
	
	void SlotStart()
	{
		Vector2 currentOffset = renderer.material.GetTextureOffset("_MainTex");
		
		bool isExit = false;
		do
		{
			// Any value that is not a command is a speed, so the default case ends the scan with
			// frame pointing at this frame's speed.
			switch((int)moveTbl[frame])
			{
				//ループを行う
				case LOOP:
				frame++;
					isLoop = true;
					loopStart = (int)moveTbl[frame++];
					// With the table's LOOP,10,3,10, indices 10 to 13 play and then repeat while
					// loopCount is under 10, so the four full speeds run 11 times before frame
					// reaches the END at 14.
					loopEnd = loopStart+(int)moveTbl[frame++];
					loopMax= (int)moveTbl[frame++];
				break;
				
				//おわる
				case STOP:
					state = SlotState.Stop;
					isAccel = isReduce= false;
					
					loopCount = 0;
					frame=0;
				// Returns without moving, and frame is reset so that the next lotStart replays the
				// table from the top.
				return;
				
				//swingによる加速開始
				case ACCEL:
					isAccel = true;
					slipCell = accelCell;
					slipCount = 0;
					frame++;
				break;
				
				//停止位置の調整開始
				case ADJUST:
					isAdjust = true;
					// Example with 16 cells, reduceCell 5 and endNo 4: restOffset is 10/16 and
					// targetPosY is turns+1+5/16. The REDUCE speeds (25.6, 19.2, 12.8 and 6.4,
					// five frames each, divided by 1024) then add exactly 5/16, so the reel rests
					// at turns+1+10/16.
					int turns = (int)renderer.material.GetTextureOffset("_MainTex").y;
					float restOffset = (totalCells-2-endNo)/totalCells;
					targetPosY = turns+1+(restOffset - reduceCell/totalCells);
					frame++;
				break;
				
				
				//swingによる減速開始
				case REDUCE:
					isReduce = true;
					slipCell = reduceCell;
					slipCount = 0;
					frame++;
				break;
				
				//区間の終了
				case END:
					isAccel= isReduce = isLoop = isAdjust = false;
					frame++;
				break;

				default:
					isExit = true;
				break;
			}
			
		}while(!isExit);

		// The step is speed/(cellSizeY·totalCells): full speed 32 with 64-pixel cells and 16 cells
		// gives 1/32, half a cell per frame.
		move = new Vector2(0.0f, (1.0f/totalCells)/(cellSizeY/moveTbl[frame]));
		
		
		Vector2 newOffset = currentOffset + move;

		renderer.material.SetTextureOffset("_MainTex",newOffset);
		
		if(isAccel || isReduce)
		{
			//現在の経過Cell数と、
			if(slipCount == slipCell - 1)
			{
				//遷移予定のCell数が同じであれば
				frame++;
				slipCount = 0;
			}
			else
			{
				slipCount ++;
			}
		}
		
		else if(isLoop)
		{
			frame++;
			
			if(loopStart <= frame && frame <= loopEnd)
			{
			}
			else 
			if(loopCount < loopMax)	//ループの限界回数でない場合はリプレイ
			{
				loopCount++;
				frame = loopStart;
			}
			else	//限界の場合は以降のステージへ
			{
			}
		}
		
		else if(isAdjust)
		{
			float yPos = renderer.material.GetTextureOffset("_MainTex").y;

			if(yPos >= targetPosY)
			{
				renderer.material.SetTextureOffset("_MainTex",new Vector2(0.0f,targetPosY));
				frame++;
			}
		}
		else
		{
			frame++;
		}
	}
	
	public void lotStart()
	{
		state = SlotState.Start;
		
		//停止するセルを決める
		endNo = UnityEngine.Random.Range(0,(int)totalCells);
		Debug.Log("EndNo:"+ endNo);
	}
	
	public float getStopNo()
	{
		return endNo;
	}
	
}
