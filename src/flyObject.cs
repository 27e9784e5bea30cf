/*
 * Animates pooled effect objects from "animationPool": a coin that pops and then curves to a seat,
 * a score text that fades out, and a prop icon that grows and flies to a target. Each sequence is
 * chained iTween tweens whose named callbacks (popTweenEnd, coinTweenEnd, fadeEnd, propTweenEnd)
 * run on this object and end by despawning it.
 */
using PathologicalGames;
using UnityEngine;


public class flyObject : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Every position is taken from transform.position at call time, so all tweens are relative to
    /// the spawn point. Timeline with popTime=0.5: rise 0–0.5, fall 0.5–1.0, a 2.5-unit hop 1.0–1.3
    /// (popTweenEnd at 1.3), and the curved flight from 1.35.
    /// </summary>
    public void showCoinTween(Vector3 destPos, float popHeight, float flySpeed, int deskIndex)
    {
        // popHeight over the configured pop speed; for example a height of 1 at speed 2 gives 0.5
        // s each way.
        float popTime = popHeight / gameConfig.GameData.coinPopSpeed;
        // The flight lasts distance / flySpeed, so a distance of 10 at speed 5 takes 2 s.
        float flyDistance = Vector3.Distance(destPos, transform.position);

        Vector3 upDir = Vector3.forward;

        // Grows from a tenth of full size across both the rise and the fall.
        iTween.ScaleFrom(this.gameObject,
                         iTween.Hash("scale", Vector3.one / 10,
                                     "time", 2 * popTime,
                                     "easetype", iTween.EaseType.easeInOutSine));

        iTween.MoveTo(this.gameObject,
                      iTween.Hash("position", transform.position + upDir * popHeight,
                                  "time", popTime,
                                  "easetype", iTween.EaseType.easeOutSine));

        iTween.MoveTo(this.gameObject,
                      iTween.Hash("position", transform.position,
                                  "time", popTime,
                                  "delay", popTime,
                                  "easetype", iTween.EaseType.easeInSine));

        //金币储蓄
        iTween.MoveTo(this.gameObject,
                      iTween.Hash("position", transform.position + upDir * 2.5f,
                                  "time", 0.15f,
                                  "delay", 2 * popTime,
                                  "easetype", iTween.EaseType.easeOutSine));

        //金币曲飞
        Vector3 centrePos = (transform.position + destPos) / 2;
        // The second half of the hop returns to the spawn point, which is where flyDistance was
        // measured from.
        iTween.MoveTo(this.gameObject,
                      iTween.Hash("position", transform.position,
                                  "time", 0.15f,
                                  "delay", 2 * popTime + 0.15f,
                                  "easetype", iTween.EaseType.easeInSine,
                                  "oncomplete", "popTweenEnd"));

        // The control point starts at the midpoint and moves 70% of the way toward the target's x.
        // Its z then shifts by 0.7·|dest.z−mid.z|, toward −z for seats above 1 and +z otherwise.
        // Example: start (0,0,0), dest (10,0,4) gives mid (5,0,2), then x 8.5, and z 3.4 for seat
        // 0 or 0.6 for seat 2.
        centrePos += 0.7f * Vector3.right * (destPos.x - centrePos.x);
        float zGap = Mathf.Abs(destPos.z - centrePos.z);
        centrePos += 0.7f * Vector3.forward * (deskIndex > 1 ? -zGap : zGap);

        // Starts 0.05 s after the hop ends. The seat index is passed on to coinTweenEnd.
        iTween.MoveTo(this.gameObject,
                      iTween.Hash("position", destPos,
                                  "time", flyDistance / flySpeed,
                                  "delay", 2 * popTime + 0.35f,
                                  "path", new Vector3[] { transform.position, centrePos, destPos },
                                  "easetype", iTween.EaseType.easeInSine,
                                  "oncomplete", "coinTweenEnd",
                                  "oncompleteparams", deskIndex));
    }

    public void showScoreTween(Vector3 destPos)
    {
        // The text grows for 0.7 s. The fade starts 0.5 s in and lasts 0.7 s, so the whole effect
        // ends about 1.2 s after the call.
        iTween.ScaleFrom(this.gameObject,
                         iTween.Hash("scale", Vector3.one / 10,
                                     "time", 0.7f,
                                     "easetype", iTween.EaseType.easeInOutSine));

        iTween.ValueTo(this.gameObject,
                      iTween.Hash("from", 1,
                                  "to", 0,
                                  "time", 0.7f,
                                  "delay", 0.5f,
                                  "onupdate", "fadeUpdate",
                                  "onupdatetarget", this.gameObject,
                                  "oncomplete", "fadeEnd"));
    }

    /// <summary>
    /// Types 41–45 get a 0.2 icon scale and a 0.5 text offset; every other type keeps 1.0 and 0.28.
    /// Sprite names are built as "attribute"+type and "propFont"+type.
    /// </summary>
    public void showPropTween(Vector3 destPos, int propType, int deskIndex,int itemNum)
    {
        float iconScale = 1.0f;
        float textMeshOffset = 0.28f;

        switch (propType)
        {
            case 0:
            case 1:
            case 2:
            case 3:
                break;
            case 4:
                break;
            case 14:
                break;
            case 41:
            case 42:
            case 43:
            case 44:
            case 45:
                iconScale = 0.2f;
                textMeshOffset = 0.5f;
                break;
            default:
                break;
        }

        tk2dSprite tks = this.gameObject.GetComponent<tk2dSprite>();
        tks.SetSprite("attribute" + propType);
        tks.scale = Vector3.one * iconScale;

        tks = transform.Find("nameSprite").GetComponent<tk2dSprite>();
        tks.SetSprite("propFont" + propType);

        // 统一显示道具数量，大奖之王道具得到的数量也由服务器发送
        {
            tk2dTextMesh tkm = transform.Find("propText").GetComponent<tk2dTextMesh>();
            tkm.text = itemNum.ToString();
            tkm.transform.localPosition = new Vector3(textMeshOffset, -0.43f, -0.1f);
        }

        // The icon doubles over 0.5 s and holds. At 2 s it halves back while moving to destPos, so
        // it arrives at its original size.
        iTween.ScaleBy(this.gameObject,
                       iTween.Hash("amount", Vector3.one * 2f,
                                   "time", 0.5f,
                                   "easetype", iTween.EaseType.easeInOutSine));
        iTween.ScaleBy(this.gameObject,
                       iTween.Hash("amount", Vector3.one / 2f,
                                   "time", 0.5f,
                                   "delay", 2f,
                                   "easetype", iTween.EaseType.easeInOutSine));

        int[] param = new int[] { propType, deskIndex };
        iTween.MoveTo(this.gameObject,
                      iTween.Hash("position", destPos,
                                  "time", 0.5f,
                                  "delay", 2f,
                                  "easetype", iTween.EaseType.easeInSine,
                                  "onstart", "propTweenStart",
                                  "oncomplete", "propTweenEnd",   // 道具飞行完毕处理
                                  "oncompleteparams", param));
    }

    // 道具飞行开始，隐藏子对象
    void propTweenStart()
    {
        // Runs as the flight starts, so only the icon itself travels.
        for (int i = 0; i < transform.childCount; ++i)
        {
            transform.GetChild(i).gameObject.SetActive(false);
        }
    }

    // 道具飞行处理
    void propTweenEnd(int[] param)
    {
        // The children are reactivated after despawn, so the pooled instance comes back with them
        // visible.
        PoolManager.Pools["animationPool"].Despawn(this.transform);

        for (int i = 0; i < transform.childCount; ++i)
        {
            transform.GetChild(i).gameObject.SetActive(true);
        }

        switch (param[0])
        {
            case 0: // 无敌激光
            case 1: // 定炮
            case 2: // 锁定
            case 3: // 狂暴
                // Only types 0–3 update the prop count, cast to a byte.
                MonoSingleton<gameScene>.Instance.updatePropAmount((byte)param[0]);
                break;
            case 4: // 大奖之王  
                break;
            case 14: // 冰冻
                break;
            case 41: // 超级炮弹
            case 42: // 超级彩金炮
            case 43: // 超级散弹
            case 44: // 超级子弹
            case 45: // 超级渔网
                break;
            default:
                break;
        }

        MonoSingleton<soundManager>.Instance.playNormalSound(soundEffectType.GetProp, 1f);
    }

    //腾空后金币样式的处理
    void popTweenEnd()
    {
        // Stops the spinning animation on a fixed frame for the flight.
        transform.GetComponent<tk2dSpriteAnimator>().Stop();
        transform.GetComponent<tk2dSprite>().SetSprite("jinbi6");
    }

    //金币飞行结束后，自动消失回收
    void coinTweenEnd(int deskIndex)
    {
        this.gameObject.SetActive(false);

		// Flags the coin-add animation only while in game and only for coins that flew to the
		// local player's seat.
		if (gameInfo.getInstance().CurrentState == gameConfig.GameState.OnGame && deskIndex == gameInfo.getInstance().UserGameInfo.DeskIndex)
        {
            gameInfo.getInstance().GameScene.IsAddCoinAnimationPlay = true;
        }

        // Puts the sprite back to "jinbi1" before release, since popTweenEnd left it on "jinbi6".
        transform.GetComponent<tk2dSprite>().SetSprite("jinbi1");
        PoolManager.Pools["animationPool"].Despawn(this.transform);
    }

    void fadeEnd()
    {
        tk2dTextMesh tkm = this.GetComponent<tk2dTextMesh>();
		// Restores full alpha, since the fade left it at 0 and the pool reuses this text.
		GetComponent<tk2dTextMesh>().color = new Color(tkm.color.r,
		                                               tkm.color.g,
		                                               tkm.color.b,
		                                               1);
        PoolManager.Pools["animationPool"].Despawn(this.transform);
    }

    void fadeUpdate(float value)
    {
        tk2dTextMesh tkm = this.GetComponent<tk2dTextMesh>();
		// Keeps the colour and writes the tweened 1→0 value into alpha only.
		GetComponent<tk2dTextMesh>().color = new Color(tkm.color.r, 
		                                               tkm.color.g, 
		                                               tkm.color.b, 
		                                               value);
    }
}
