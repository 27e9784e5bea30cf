/// <summary>
/// 音效种类, soundManager 按它查音乐表里的路径
/// </summary>
public enum soundEffectType
{
	/// <summary>
	/// Values count up from 0 in declaration order (Fire0 is 0, BingoSound 17, qupingzhadan 50), so
	/// inserting or reordering a name changes every value after it.
	/// </summary>
	Fire0, Fire1, Fire2, Fire3, Fire4, Fire5, Fire6, Fire7,
	Bg2, Bg3, Bg4, Bg7,
	NormalButton, EnterDesk, ChangeGunValue, GetProp, ComeGroupFish, BingoSound, Bomb, CoinTurnSound, TurnTable,
	UserLevelUp, WeaponLevelUp, KillPartBomb, KillScreenBomb, PopCoin, FishDeadParticleSound, CollisionSound,
	ChainDeadSound, SimilarDeadSound,
	hetun, shuimu, haigui, jinqiangyu, haitun, moguiyu, chuitousha, jingyu, juxingdenglongyu, goldhaigui, goldmoguiyu,
	goldchuitousha, yinlong, goldzhuangjiajingyu, jinlong, dianman, judu, zhadan, jubuzhadan, qupingzhadan
}
