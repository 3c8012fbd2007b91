/*
 * Builds and tunes the store's clerks: it generates new clerk records (one fixed preset, random
 * regular hires, gangster hires and special SP clerks taken from config) and turns clerk abilities
 * into gameplay numbers such as salary, move speed, task times, idea odds and card slots. The
 * generation paths share one order: pick name and art, set level, education and major, set
 * potentials, derive base abilities, roll skills once per level, then fill HP, salary and job and
 * refresh the derived values. Config comes from ConfigManager, the current roster from
 * GameManager, and StoreEffectExecuteManager adjusts most results through ref parameters before
 * they are clamped.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Stateless static helpers; every method reads the shared singletons at call time, so results
/// follow whatever config, roster and active effects exist at that moment.
/// </summary>
public class ClerkFormulaUtility  {
	/// <summary>
	/// Upper bound on a potential value, used by the training odds as the room left above a clerk's
	/// base potential.
	/// </summary>
	static public int MaxPotential {
		get {
			return 150;
		}
	}
	/// <summary>
	/// Builds one fixed preset clerk with hand-set stats instead of random rolls; it starts at
	/// MaxLevel, gets job 0 rather than the -1 used by the other builders, and gets skill 64
	/// directly.
	/// </summary>
	static public ClerkData Get李狗蛋Data () {
		ClerkData cDA = new ClerkData ();
		cDA.name =BaseSingle<ConfigManager>.GetInstance().gameTextDic["28_13"];
		cDA.headAssets = "mh1";
		cDA.bodyAssets = "mb1";
		//
		cDA.lv = cDA.MaxLevel;
		cDA.baseLV = cDA.lv;
		//
		cDA.eduType = 2;
		cDA.majorType = 3;
		//潜力
		cDA.SetPotential (ClerkAbilityType.eloq, 55);
		cDA.SetPotential (ClerkAbilityType.cashier, 80);
		cDA.SetPotential (ClerkAbilityType.speed, 60);
		cDA.SetPotential (ClerkAbilityType.build, 60);
		cDA.SetPotential (ClerkAbilityType.carry, 45);
		cDA.SetPotential (ClerkAbilityType.restock, 60);
		//基础值
		cDA.SetBaseAbility (ClerkAbilityType.eloq, 51);
		cDA.SetBaseAbility (ClerkAbilityType.cashier, 54);
		cDA.SetBaseAbility (ClerkAbilityType.speed, 49);
		cDA.SetBaseAbility (ClerkAbilityType.build, 58);
		cDA.SetBaseAbility (ClerkAbilityType.carry, 42);
		cDA.SetBaseAbility (ClerkAbilityType.restock, 49);
		//
		cDA.defaultSalary = 10;
		// Salary is set from the fixed default rather than from Get员工默认期望薪资.
		cDA.salary = cDA.defaultSalary;
		cDA.SetJob (0);
		cDA.hp = cDA.MaxHp;
		//技能
		cDA.AddSkill (64);
		return cDA;
	}
	//全随机
	//见面的人和聘请的人都可以用

	static public bool TryCreateClerkData(out ClerkData cDA){
		// SP clerks can only appear while the store effect allows it, and then only on a 1 in 100
		// roll (Random.Range(0,100) returns 0..99).
		if (BaseSingle<StoreEffectExecuteManager>.GetInstance ().Can刷出特殊店员 ()) {
			if(Random.Range(0,100)==0){
				if(TryCreateSPClerkData(out cDA)){
					return true;
				}
			}
		}
		// Also the fallback when the SP roll fails or no SP clerk is left, so a failed SP attempt
		// still yields a regular clerk when heads are available.
		return TryCreateRandomClerkData (out cDA);
	}
	//随机黑帮
	static public bool TryCreateRandomGangsterClerkData (out ClerkData cDA){
		cDA = null;
		// Uses the whole rogue head list; unlike the regular path, heads already worn by current
		// clerks are not filtered out.
		List<string> headAssetList = BaseSingle<ConfigManager>.GetInstance ().rogueHeadAssets;
		if (headAssetList.Count > 0) {
			cDA=Create黑帮员工Data(headAssetList);
			return true;
		}
		return false;
	}
	//随机普通
	static public bool TryCreateRandomClerkData (out ClerkData cDA) {
		cDA = null;
		// Returns false and leaves cDA null when every regular head is already taken.
		List<string> headAlaestList = GetCanCreateHeadAssets ();
		if (headAlaestList.Count > 0) {
			cDA=Create普通员工Data(headAlaestList);
			return true;
		}
		return false;
	}
	//随机SP
	static private bool TryCreateSPClerkData (out ClerkData cDA) {
		cDA = null;
		// Fails when every eligible SP id is already hired, out or dismissed.
		List<int> createList = GetCanCreateSpClerkList ();
		if (createList.Count > 0) {
			cDA=Create特殊员工Data(createList);
			return true;
		}
		return false;
	}
	//获取可生成头像资源
	static public List<string> GetCanCreateHeadAssets () {
		// Works on a copy so removals never touch the config list; List.Remove drops only the
		// first match, so a head listed twice in config stays available once after one clerk uses
		// it.
		List<string> headAssetList = new List<string> (BaseSingle<ConfigManager>.GetInstance ().headAssets);
		foreach (ClerkData cDA in BaseSingle<GameManager>.GetInstance().GetClerkDic().Values) {
			// SP clerks are skipped because their head asset comes from their own SP entry, not
			// from the shared pool.
			if (!cDA.IsSPClerk) {
				headAssetList.Remove (cDA.headAssets);
			}
		}
		// Clerks in OutClerkDic are keyed by the clerk itself, so Keys is walked here instead of
		// Values.
		foreach (ClerkData cDA in BaseSingle<GameManager>.GetInstance().OutClerkDic.Keys) {
			if (!cDA.IsSPClerk) {
				headAssetList.Remove (cDA.headAssets);
			}
		}
		return headAssetList;
	}
	//获取可生成的SP员工
	static public List<int> GetCanCreateSpClerkList () {
		List<int> createList = new List<int> ();
		Dictionary<int,ClerkSPInfoVO> spinDic = BaseSingle<ConfigManager>.GetInstance ().clerkSPInfoDic;
		// Story mode admits only entries with isRandom exactly 1; other modes admit any positive
		// isRandom.
		if (BaseSingle<GameManager>.GetInstance ().GameMode == GameModeType.StoryMode) {
			//SP招聘限定为1
			foreach (ClerkSPInfoVO spinVO in spinDic.Values) {
				if(spinVO.isRandom==1){
					createList.Add(spinVO.id);
				}
			}
		} else {
			//SP招聘限定为>0
			foreach (ClerkSPInfoVO spinVO in spinDic.Values) {
				if(spinVO.isRandom>0){
					createList.Add(spinVO.id);
				}
			}
		}
		//
		foreach (ClerkData cDA in BaseSingle<GameManager>.GetInstance().GetClerkDic().Values) {
			if (cDA.IsSPClerk) {
				createList.Remove(cDA.spID);
			}
		}
		foreach (ClerkData cDA in BaseSingle<GameManager>.GetInstance().OutClerkDic.Keys) {
			if (cDA.IsSPClerk) {
				createList.Remove(cDA.spID);
			}
		}
		//已辞退的SP店员
		foreach (ClerkData cDA in BaseSingle<GameManager>.GetInstance().GetDeadClerkList()) {
			if (cDA.IsSPClerk) {
				createList.Remove(cDA.spID);
			}
		}
		return createList;
	}
	//已也被SP
	static public List<int> CreatedSpClerkList () {
		List<int> resList = new List<int> ();
		foreach (ClerkData cDA in BaseSingle<GameManager>.GetInstance().GetClerkDic().Values) {
			if (cDA.IsSPClerk) {
				resList.Add(cDA.spID);
			}
		}
		foreach (ClerkData cDA in BaseSingle<GameManager>.GetInstance().OutClerkDic.Keys) {
			if (cDA.IsSPClerk) {
				resList.Add(cDA.spID);
			}
		}
		return resList;
	}
	//普通
	static public ClerkData Create普通员工Data (List<string> usedHeadList) {
		ConfigManager configMgr = BaseSingle<ConfigManager>.GetInstance ();
		// The init entry is chosen by the game's current ClerkInitSoure and supplies the random
		// level and education.
		ClerkInitVO cieVO = configMgr.GetClerkInitVO (BaseSingle<GameManager>.GetInstance ().ClerkInitSoure);
		List<int> attribIDList = configMgr.clerkAttribRandomList;
		// The major is a uniform pick from clerkAttribRandomList; its attribute table decides
		// which abilities get potentials below.
		int attribID = attribIDList [Random.Range (0, attribIDList.Count)];
		ClerkAttribVO cavVO = configMgr.GetClerkAttribVO (attribID);
		//randomName
		ClerkData cDA = new ClerkData ();
		cDA.name = configMgr.GetRandomClrekName ();
		//randomHead
		cDA.headAssets=usedHeadList[Random.Range (0,usedHeadList.Count)];
		// A head name containing 'm' picks from the men's body list, any other from the women's
		// list.
		if (cDA.headAssets.IndexOf ('m') != -1) {
			List<string> bodyAssetList = configMgr.bodyAssetsMen;
			cDA.bodyAssets = bodyAssetList [Random.Range (0, bodyAssetList.Count)];
		} else {
			List<string> bodyAssetList = configMgr.bodyAssetsWomen;
			cDA.bodyAssets = bodyAssetList [Random.Range (0, bodyAssetList.Count)];
		}
		//
		cDA.lv = cieVO.GetRandomLevel();
		cDA.baseLV = cDA.lv;
		//
		cDA.eduType = cieVO.GetRandomEdu();
		cDA.majorType = attribID;
		//潜力
		foreach(ClerkAbilityType att in cavVO.attrivDic.Keys) {
			// Only abilities listed in the major's attribute table receive a potential; each is
			// drawn separately for the clerk's education.
			cDA.SetPotential(att, GetRandomClerkAbilityPotential(cDA.eduType));
		}
		//
		SetupClerkBaseAbility (cDA);
		//天赋（技能
		for (int i = 0; i < cDA.lv; i++)	 {
			AddClerkSkill (cDA);
		}
		//
		cDA.hp = cDA.MaxHp;
		cDA.isNew = true;
		//
		cDA.defaultSalary = Get员工默认期望薪资 (cDA);
		cDA.salary = cDA.defaultSalary;
		//
		cDA.SetJob (-1);
		// Skill effects are refreshed before RefreshValue so derived values include the new
		// skills.
		cDA.RefreshSkillEffect ();
		cDA.RefreshValue ();
		return cDA;
	}
	//黑帮
	static public ClerkData Create黑帮员工Data (List<string> usedHeadList) {
		ConfigManager configMgr = BaseSingle<ConfigManager>.GetInstance ();
		// The stored recommendRelation preference drives both level and education of gangster
		// hires.
		int recommendRelation = BaseSingle<GameManager>.GetInstance ().GetGamePrefs ("recommendRelation");
		//职业 投手
		ClerkAttribVO cavVO = configMgr.GetClerkAttribVO (19);
		//randomName
		ClerkData cDA = new ClerkData ();
		cDA.name = configMgr.GetRandomClrekName ();
		//randomHead
		cDA.headAssets=usedHeadList[Random.Range (0,usedHeadList.Count)];
		List<string> bodyAssetList = configMgr.roguebodyAssets;
		cDA.bodyAssets = bodyAssetList [Random.Range (0, bodyAssetList.Count)];
		//
		cDA.lv =Random.Range(1,Mathf.CeilToInt(recommendRelation*1.0f/20));
		cDA.baseLV = cDA.lv;
		//
		cDA.majorType = cavVO.id;
		//学历
		int EduLV =  Mathf.CeilToInt(recommendRelation*1.0f/30);
		EduLV = Mathf.Clamp(EduLV,1,3);
		// Gangster education codes are 100 plus the tier, kept apart from the regular education
		// codes.
		cDA.eduType = 100+EduLV;
		//潜力
		cDA.SetPotential(ClerkAbilityType.eloq, Random.Range(0+(EduLV-1)*10+6, EduLV*10));
		cDA.SetPotential(ClerkAbilityType.cashier, Random.Range(0+(EduLV-1)*10+6, EduLV*10));
		cDA.SetPotential(ClerkAbilityType.speed, Random.Range(0+(EduLV-1)*40+21, EduLV*40));
		cDA.SetPotential(ClerkAbilityType.restock, Random.Range(0+(EduLV-1)*20+11, EduLV*20));
		cDA.SetPotential(ClerkAbilityType.carry,Random.Range(0+(EduLV-1)*40+21, EduLV*40));
		cDA.SetPotential(ClerkAbilityType.build, Random.Range(0+(EduLV-1)*20+11, EduLV*20));
		//
		SetupClerkBaseAbility (cDA);
		//天赋（技能
		for (int i = 0; i < cDA.lv; i++)	 {
			AddClerkSkill (cDA);
		}
		//
		cDA.hp = cDA.MaxHp;
		cDA.isNew = true;
		//
		cDA.defaultSalary = Get员工默认期望薪资 (cDA);
		cDA.salary = cDA.defaultSalary;
		//
		cDA.SetJob (-1);
		cDA.RefreshSkillEffect ();
		cDA.RefreshValue ();
		return cDA;
	}
	//特殊
	static public ClerkData Create特殊员工Data (List<int> spList) {
		// Picks one id uniformly from the candidate list; the list must not be empty.
		return Create特殊员工Data (spList [Random.Range (0, spList.Count)]);
	}
	static public ClerkData Create特殊员工Data (int spID) {
		ClerkData cDA = new ClerkData ();
		cDA.spID = spID;
		// spVO is read from the clerk after spID is assigned, so the assignment must come first.
		ClerkSPInfoVO spinVO = cDA.spVO;
		//名字
		cDA.name = spinVO.name;
		//头像
		cDA.headAssets = spinVO.asset;
		//身体
		cDA.bodyAssets = spinVO.asset;
		//
		cDA.lv = spinVO.defaultLv;
		cDA.baseLV = cDA.lv;

		//学历
		//职业
		cDA.eduType = spinVO.defaultEdu;
		cDA.majorType = spinVO.defaultMajor;

		//潜力
		foreach (ClerkAbilityType att in spinVO.defaultPotential.Keys) {
			//帮定于属性上
			cDA.SetPotential (att, spinVO.defaultPotential [att]);
			//
			cDA.SetBaseAbility (att, spinVO.defaultAbility [att]);
		}
		//天赋
		foreach (int skillID in spinVO.defaultSkills) {
			cDA.AddSkill (skillID);
		}
		// A config value of -1 means the SP clerk has no manager skill.
		if (spinVO.mgrSkill != -1) {
			cDA.mgrSkill=spinVO.mgrSkill;
		}

		//
		cDA.hp = cDA.MaxHp;
		cDA.isNew = true;
		//
		cDA.defaultSalary = Get员工默认期望薪资 (cDA);
		cDA.salary = cDA.defaultSalary;
		//
		cDA.SetJob (-1);
		cDA.RefreshSkillEffect ();
		cDA.RefreshValue ();
		// Creating an SP clerk records it in the global illustrations.
		BaseSingle<GlobalDataManager>.GetInstance ().AddClerkIllustrations (spID);
		return cDA;
	}
	//随机员工潜力
	static private int GetRandomClerkAbilityPotential (int eduLv) {
		Dictionary<int,ClerkPotentialVO> clerkPotentialDic = BaseSingle<ConfigManager>.GetInstance ().clerkPotentialDic;
		Dictionary<int,int> canCreateDic = new Dictionary<int, int> ();
		foreach (ClerkPotentialVO vo in clerkPotentialDic.Values) {
			if (vo.eduType == eduLv) {
				// Dictionary.Add throws on a repeated key, so potential entry ids must be unique.
				canCreateDic.Add (vo.id, vo.weight);
			}
		}
		int id = GameFormulaUtility.GetRandomDicKey (canCreateDic);
		return clerkPotentialDic [id].max;
	}
	//根据潜力加上基础值
	static private void SetupClerkBaseAbility (ClerkData cDA) {
		ConfigManager configMgr = BaseSingle<ConfigManager>.GetInstance ();
		ClerkAttribVO cavVO = configMgr.GetClerkAttribVO(cDA.majorType);
		ClerkEduVO ceduVO = configMgr.GetClerkEduVO(cDA.eduType);
		// With baseAbility 10, three listed abilities and level 2, areaTotal is 10*3*2=60.
		int areaTotal = ceduVO.baseAbility*cavVO.attrivDic.Count*cDA.lv;
		// Jitter grows with level: baseAbility 10 at level 2 gives RoundToInt(5)*2=10, so each
		// ability moves by -10..+10.
		int prng = Mathf.RoundToInt((float)(ceduVO.baseAbility)*0.5f)*cDA.lv;

		//技术 = 该学历一级职能值BS扩大比例XS , 小于潜力属性值 , 每级N大于学历平均BL,小于PL
		int pData;
		int res;
		foreach (ClerkAbilityType att in cavVO.attrivDic.Keys) {
			// Potentials are read here by the ability's name string, so each listed ability must
			// already have a potential set.
			pData = cDA.potentialDic [att.ToString ()];
			res = Mathf.RoundToInt((float)areaTotal*(cavVO.attrivDic[att]/cavVO.totalAttriv))+Random.Range(-prng,prng+1);
			// Every ability ends at least 1 and never above its potential.
			res = Mathf.Clamp(res,1,pData);
			cDA.SetBaseAbility(att,res);
		}
	}
	//
	static private void AddLevelUpValue (ClerkData cDA) {
		ConfigManager configMgr = BaseSingle<ConfigManager>.GetInstance ();
		ClerkAttribVO cavVO = configMgr.GetClerkAttribVO(cDA.majorType);
		ClerkEduVO ceduVO = configMgr.GetClerkEduVO(cDA.eduType);
		int areaTotal = ceduVO.baseAbility*cavVO.attrivDic.Count;
		int prng = Mathf.RoundToInt((float)(ceduVO.baseAbility)*0.5f);

		//技术 = 该学历一级职能值BS扩大比例XS , 小于潜力属性值 , 每级N大于学历平均BL,小于PL
		int pData;
		int res;
		int resold;
		foreach (ClerkAbilityType att in cavVO.attrivDic.Keys) {
			pData = cDA.GetPotential(att);
			res = Mathf.RoundToInt((float)areaTotal*(cavVO.attrivDic[att]/cavVO.totalAttriv));
			// With baseAbility 10 the jitter range is -5..+5 per level-up.
			resold = cDA.GetBaseAbility (att) + res+Random.Range(-prng,prng+1);
			resold = Mathf.Clamp(resold,1,pData);
			cDA.SetBaseAbility(att,resold);
		}
	}

	/// <summary>
	/// Adds the six base abilities, scales by 500/900, then adjusts by skills: a sum of 300 gives
	/// RoundToInt(166.67)=167.
	/// </summary>
	static public int Get员工默认期望薪资(ClerkData clerkDA) {
		int baseValue = Mathf.RoundToInt((clerkDA.GetBaseAbility(ClerkAbilityType.eloq)
			+clerkDA.GetBaseAbility(ClerkAbilityType.cashier)
			+clerkDA.GetBaseAbility(ClerkAbilityType.speed)
			+clerkDA.GetBaseAbility(ClerkAbilityType.build)
			+clerkDA.GetBaseAbility(ClerkAbilityType.carry)
			+clerkDA.GetBaseAbility(ClerkAbilityType.restock))
			/900.0f*500);
		//特殊技能影响
		//技能
		float rate  =(clerkDA.GetSkillPreferCount(1)+clerkDA.GetSkillPreferCount(-1)*-1)*0.05f;
		int value = (int)(baseValue * (1 +rate));
		// The floor of 10 is applied before the hard-story doubling, so the lowest salary there is
		// 20.
		if (value < 10) {
			value = 10;
		}
		if (BaseSingle<GameManager>.GetInstance().GameMode == GameModeType.StoryMode
			&& BaseSingle<GameManager>.GetInstance().StoryDifficulty == StoryDifficultyType.困难) {
			value = value * 2;
		}
		return value;
	}
	//升级
	static public void UpgradeClerk (ClerkData cDA) {
		// Loops so a large experience gain can raise several levels in one call; experience is
		// reduced before the level rises.
		while (cDA.CanLevelUp()) {
			cDA.exp -= cDA.MaxExp;
			cDA.lv++;
			AddLevelUpValue (cDA);
			AddClerkSkillWithLevel (cDA);
			AddManagerSkillWithLevel (cDA);
			//期望薪资
			cDA.defaultSalary = Get员工默认期望薪资(cDA);
			//血量上升
			cDA.hp = cDA.MaxHp;
			//属性刷新
			cDA.RefreshMood();
			cDA.RefreshValue();
		}
	}
	//获取员工的随机技能
	static public int GetClerkRandomSkill (ClerkData clerkDA) {
		// Draws without replacement from a copy until a skill the clerk can take is found, or
		// returns -1 when none fits.
		List<int> canRandomList = new List<int> (BaseSingle<ConfigManager>.GetInstance ().clerkRandomSkillList);
		while (canRandomList.Count>0) {
			int skillID=canRandomList[Random.Range(0,canRandomList.Count)];
			canRandomList.Remove(skillID);
			if(clerkDA.CanAddSkill(skillID)){
				return skillID;
			}
		}
		return -1;
	}

	static public int GetClerkRandomSkill (ClerkData clerkDA,int prefer) {
		ConfigManager configMgr = BaseSingle<ConfigManager>.GetInstance ();
		List<int> canRandomList = new List<int> (configMgr.clerkRandomSkillList);
		while (canRandomList.Count>0) {
			int skillID=canRandomList[Random.Range(0,canRandomList.Count)];
			canRandomList.Remove(skillID);
			if(clerkDA.CanAddSkill(skillID)){
				// Prefer 0 accepts any skill; otherwise only skills whose configured prefer equals
				// the requested one are returned.
				if(prefer == 0||prefer==configMgr.GetClerkSkillsVO(skillID).prefer)	{
					return skillID;
				}
			}
		}
		return -1;
	}
	//随机经理技能
	static public int GetClerkRandomManagerSkill () {
		List<ManagerSkillVO> mstellList = BaseSingle<ConfigManager>.GetInstance ().managerSkillRandomList;
		Dictionary<int,int> weightDic = new Dictionary<int, int> ();
		foreach(ManagerSkillVO vo in mstellList) {
			weightDic.Add(vo.id,vo.weight);
		}
		// Picks a manager skill id by weight; repeated ids in the random list would make Add
		// throw.
		return GameFormulaUtility.GetRandomDicKey (weightDic);
	}

	static public void AddClerkSkill (ClerkData clerkDA) {
		// Once the clerk holds the maximum skill count, no roll happens.
		if (clerkDA.IsMaxSkillCount ()) {
			//已够三个天赋
		} else {
			//概率获取
			int createRate=BaseSingle<ConfigManager>.GetInstance ().configDic ["clerkGetSkillRate"];
			// Random.Range(0,100) gives 0..99, so a rate of 30 grants a skill on 30 of 100 rolls.
			int rd=Random.Range(0,100);
			if(rd < createRate) {
				int skillID = GetClerkRandomSkill(clerkDA);
				if(skillID!=-1){
					clerkDA.AddSkill(skillID);
					clerkDA.RefreshSkillEffect();
				}
			}
		}
	}
	static public void AddClerkSkillWithLevel (ClerkData clerkDA) {
		if (clerkDA.IsMaxSkillCount ()) {
			//已够三个天赋
		} else {
			//概率获取
			int createRate=BaseSingle<ConfigManager>.GetInstance ().configDic ["clerkGetSkillRate"];
			//第五章修改判定
			BaseSingle<StoreEffectExecuteManager>.GetInstance ().Get员工获得技能机率变化 (ref createRate);
			int rd=Random.Range(0,100);
			if(rd < createRate) {
				int skillID = GetClerkRandomSkill(clerkDA);
				if(skillID!=-1){
					//特殊效果1
					if(BaseSingle<GameManager>.GetInstance ().HasGamePrefs(StoreEffectType.发展路线_员工升职不会获得负面技能.ToString())){
						// With this route effect active, a negative skill drawn here ends the call
						// with no skill added; no second draw is made.
						if(BaseSingle<ConfigManager>.GetInstance ().GetClerkSkillsVO(skillID).prefer==-1){
							return;
						}
					}
					clerkDA.AddSkill(skillID);
					clerkDA.RefreshSkillEffect();
				}
			}
		}
	}
	//随机经理技能
	static public void AddManagerSkill (ClerkData clerkDA) {
		if (clerkDA.HasMgrSkill()) {
			//已有经理技能
		} else {
			//概率获取
			int createRate=BaseSingle<ConfigManager>.GetInstance ().configDic ["clerkGetMgrSkillRate"];
			int rd=Random.Range(0,100);
			if(rd < createRate) {
				// Clerks who already hold a manager skill never roll again, so the first one
				// gained is kept.
				clerkDA.mgrSkill=GetClerkRandomManagerSkill();
			}
		}
	}
	static public void AddManagerSkillWithLevel (ClerkData clerkDA) {
		if (clerkDA.HasMgrSkill()) {
			//已有经理技能
		} else {
			//概率获取
			int createRate=BaseSingle<ConfigManager>.GetInstance ().configDic ["clerkGetMgrSkillRate"];
			//第五章修改判定
			BaseSingle<StoreEffectExecuteManager>.GetInstance ().Get员工获得经理技能机率变化 (ref createRate);
			int rd=Random.Range(0,100);
			if(rd < createRate) {
				clerkDA.mgrSkill=GetClerkRandomManagerSkill();
			}
		}
	}

	//删除员工的天赋
	static public int RemoveClerkSkill (ClerkData clerkDA,int prefer) {
		ConfigManager configMgr = BaseSingle<ConfigManager>.GetInstance ();
		List<int> validList;
		if (prefer == 0) {
			// Prefer 0 uses the clerk's own skill list directly, without the isRefresh filter
			// applied to the other cases.
			validList = clerkDA.skills;
		} else {
			validList = new List<int>();
			ClerkSkillsVO vo;
			foreach (int skillID in clerkDA.skills) {
				vo = configMgr.GetClerkSkillsVO (skillID);
				// Only skills with the requested prefer that are flagged isRefresh may be removed.
				if(vo.prefer == prefer||prefer==0)	{
					if(vo.isRefresh){
						validList.Add(skillID);
					}
				}
			}
		}
		if (validList.Count <= 0) {
			//没有可用的天赋 不删除
			return -1;
		}
		// The id is chosen before RemoveSkill runs, so reading from the clerk's own list in the
		// prefer 0 case stays valid.
		int removeSkillID=validList[Random.Range(0,validList.Count)];
		clerkDA.RemoveSkill(removeSkillID);

		// Returns the removed id, or -1 above when nothing qualified.
		return removeSkillID;
	}
	//等级文本颜色
	static public string AddClerkScoreRankColor (int score,string str)
	{
		// Scores fall into bands of 20; 121 and above all use the same red, and a negative score
		// falls through to white.
		if (score >= 0 && score < 21) {
			return "<color=#00FFDE>" + str + "</color>";
		}
		if (score >= 21 && score < 41) {
			return "<color=#00FF00>" + str + "</color>";
		}
		if (score >= 41 && score < 61) {
			return "<color=#BAFF00>" + str + "</color>";
		}
		if (score >= 61 && score < 81) {
			return "<color=#FFFC00>" + str + "</color>";
		}
		if (score >= 81 && score < 101) {
			return "<color=#FFCC00>" + str + "</color>";
		}
		if (score >= 101 && score < 121) {
			return "<color=#FF8A00>" + str + "</color>";
		}
		if (score >= 121 && score < 141) {
			return "<color=#FF0000>" + str + "</color>";
		}
		if (score >= 141 && score < 161) {
			return "<color=#FF0000>" + str + "</color>";
		}
		if (score >= 161) {
			return "<color=#FF0000>" + str + "</color>";
		}
		return "<color=#FFFFFF>" + str + "</color>";
	}
	//员工移动速度(像素/s)
	static public float StoreClerkMoveSpeed (ClerkData clerkDA)
	{
		//神速力 恒定值
		if (clerkDA.Has特殊癖好效果 (StoreEffectType.癖好_神速力)) {
			// The speed effect fixes the value at the 500 cap, ignoring ability.
			return 500f;
		}
		int starSeed=clerkDA.GetAbility(ClerkAbilityType.speed);
		// Speed 50 gives 100+2*50=200 per second before effects.
		float res=100.0f+starSeed/25.0f*50.0f;
		float speedRate = 0f;
		BaseSingle<StoreEffectExecuteManager>.GetInstance ().Get员工移动速度变化 (clerkDA
			, ref speedRate);
		// Effects scale the speed by (1+rate), capped at 500.
		return Mathf.Min((res*(1+speedRate)),500f);
	}
	//员工收款时间(s)
	static public float StoreClerkPaymentTime (ClerkData clerkDA, StoreVisitorInfoData sviDA)
	{
		int starSeed=clerkDA.GetAbility(ClerkAbilityType.cashier);
		// Cashier 50 gives 2.25-0.5=1.75 seconds; effects then scale it, with 0.25 seconds as the
		// floor.
		float res=2.25f-starSeed/25.0f*0.25f;
		float rate = 0f;
		BaseSingle<StoreEffectExecuteManager>.GetInstance ().Get员工收银速度变化 (clerkDA
			, ref rate);
		return Mathf.Max((res*(1+rate)),0.25f);
	}
	/// <summary>
	/// 微信收款时长
	/// </summary>
	/// <returns>The WX time.</returns>
	static public float StoreWXPaymentTime(){
		return 1f;
	}
	//员工卸货(s)
	static public float StoreClerkDischargeCargoTime (ClerkData clerkDA)
	{
		int starSeed=clerkDA.GetAbility(ClerkAbilityType.restock);
		// Restock 50 gives 17-4=13 seconds; the result never drops below 1 second.
		float res=17f-starSeed/25.0f*2;
		float rate = 0f;
		BaseSingle<StoreEffectExecuteManager>.GetInstance ().Get员工搬运速度变化 (clerkDA
			, ref rate);
		return Mathf.Max((res*(1+rate)),1f);
	}
	//陈列箱拆箱
	static public float StoreClerkShelvesOpenBoxTime (ClerkData clerkDA)
	{
		float speed;// (个/s)

		int starSeed = clerkDA.GetAbility (ClerkAbilityType.restock);
		// Restock 50 gives 9 per second, so 100/9 is about 11.1 seconds; the floor of 1 caps the
		// time at 100 seconds.
		speed = 11f - starSeed / 25.0f * 1f;
		speed=Mathf.Max(speed,1);
		return 100f / speed;
	}
	//修墙时间
	static public float StoreCaseBuildingTime ()
	{
		return 100f;
	}
	//箱子拆箱
	static public float StoreOpenBoxTime ()
	{
		return 100f;
	}
	//修建与重建货架时间
	static public float StoreClerkBuildingSpeed (ClerkData clerkDA)
	{
		float speed;// (n/s)
		// 49 remains only when the build ability is 0 or below, since every positive value matches
		// a band.
		float starSeed = 49;
		speed=starSeed;
		int modeSeed=clerkDA.GetAbility(ClerkAbilityType.build);
		// Higher build picks a smaller speed figure; build 60 gives 15, so before effects the
		// result is 100/15, about 6.7.
		if (modeSeed >= 1 && modeSeed <= 25) {
			speed=38;
		}else if (modeSeed >= 26 && modeSeed <= 50) {
			speed=24;
		}else if (modeSeed >= 51 && modeSeed <= 75) {
			speed=15;
		}else if (modeSeed >= 76 && modeSeed <= 100) {
			speed=10;
		}else if (modeSeed >= 101 && modeSeed <= 125) {
			speed=7;
		}else if (modeSeed >= 126 && modeSeed <= 150) {
			speed=5;
		}else if (modeSeed >= 151 && modeSeed <= 175) {
			speed=3;
		}else if (modeSeed >= 176) {
			speed=1;
		}
		float rate = 0f;
		BaseSingle<StoreEffectExecuteManager>.GetInstance ().Get员工修复与建造货架时间变化 (clerkDA
			, ref rate);
		speed *= (1f + rate);
		// The floor of 0.5 keeps the divisor positive, so the result is at most 200.
		speed = Mathf.Max (speed, 0.5f);
		return 100 / speed;
	}
	//员工补货一个(s)
	static public float StoreClerkShelvesTime (ClerkData clerkDA)
	{
		int starSeed=clerkDA.GetAbility(ClerkAbilityType.restock);
		// Ability is rounded up to steps of 25: restock 60 gives CeilToInt(2.4)=3, so
		// 0.55-0.15=0.40 seconds before effects, with 0.1 as the floor.
		float res=0.55f - Mathf.CeilToInt(starSeed / 25.0f) * 0.05f;
		float rate = 0f;
		BaseSingle<StoreEffectExecuteManager>.GetInstance ().Get员工补货速度变化 (clerkDA
			, ref rate);
		return Mathf.Max((res*(1+rate)),0.1f);
	}

	//员工夜晚恢复体力
	static public void Execute过夜增加体力 (ClerkData clerkDA) {
		// The full-recovery trait restores MaxHp at once and skips the rate and effects.
		if (clerkDA.Has特殊癖好效果(StoreEffectType.癖好_超回复)) {
			clerkDA.AddHp (clerkDA.MaxHp);
			return;
		}
		// The HP info entry with id 6 stores the nightly restore as a percentage of MaxHp.
		float restHpRate=BaseSingle<ConfigManager>.GetInstance().GetClerkHpInfoVO(6).addHP*0.01f;
		int restHp = Mathf.RoundToInt (clerkDA.MaxHp * restHpRate);
		int rehpCount = 0;
		float amRate = 0f;
		BaseSingle<StoreEffectExecuteManager>.GetInstance ().Get员工每日恢复体力变化 (ref rehpCount
			, ref amRate);
		// The percent bonus applies first and the flat amount is added after rounding.
		restHp = Mathf.RoundToInt (restHp * (1f + amRate)) + rehpCount;
		clerkDA.AddHp (restHp);
	}
	//销售经理能组合商品的数量
	static public int Get销售经理能组合商品的总数(ClerkData clerkDA) {
		// A null clerk gives 1; any clerk gives 2 to 6 by restock in steps of 25.
		int number = 1;
		if (clerkDA != null) {
			int starSeed = clerkDA.GetAbility (ClerkAbilityType.restock);
			if (starSeed < 50) {
				number = 2;
			}else if( starSeed < 75 ) {
				number = 3;
			}else if( starSeed < 100 ) {
				number = 4;
			}else if( starSeed < 125 ) {
				number = 5;
			}else {
				number = 6;
			}
		}
		return number;
	}
	//创意的四个分类概率
	static public Dictionary<ClerkDesignType, int> Get创意机率(ClerkData mgrCDA,List<ClerkData> clerkList, IdeaVO iVO) {
		Dictionary<ClerkDesignType, int> resDic = new Dictionary<ClerkDesignType,int> ();
		//总数
		int totalCount = 600;
		int maxCount = 500;
		//策划类
		int redCount = 0;
		//培训类
		int blueCount = 0;
		//设计类
		int greenCount = 0;
		//经理特色
		blueCount += mgrCDA.GetAbility (ClerkAbilityType.eloq) * 2;
		redCount += mgrCDA.GetAbility (ClerkAbilityType.speed) * 2;
		greenCount += mgrCDA.GetAbility (ClerkAbilityType.build) * 2;
		//员工数据
		foreach (ClerkData cDA in clerkList) {
			blueCount += cDA.GetAbility (ClerkAbilityType.eloq);
			redCount += cDA.GetAbility (ClerkAbilityType.speed);
			greenCount += cDA.GetAbility (ClerkAbilityType.build);
		}
		//创意倾向
		if (iVO != null) {
			if (iVO.effect.type == StoreEffectType.创意Idea_头脑风暴创意方向数值改变) {
				ProductEffectValueData_899 vData = iVO.effect.effectValue as ProductEffectValueData_899;
				switch (vData.type) {
				case 1:
					redCount += vData.addValue;
					break;
				case 2:
					greenCount += vData.addValue;
					break;
				case 3:
					blueCount += vData.addValue;
					break;
				}
			}
		}
		maxCount = redCount + greenCount + blueCount;
		if (maxCount > 500) {
			maxCount = 500;
		}
		// In that example maxCount is 240, so failRate is (600-240)/600=0.6.
		float failRate = (float)(totalCount - maxCount) / (float)totalCount;
		//创意不会失败时
		if (iVO != null && iVO.effect.type == StoreEffectType.创意Idea_不会失败) {
			failRate = 0;
		}
		// Each category takes its share of the points times the non-failure part: red 80/240*0.4
		// rounds to 13, blue 17, green 10.
		float redRate = (float)redCount / (float)maxCount * (1f - failRate);
		float greenRate = (float)greenCount / (float)maxCount * (1f - failRate);
		float blueRate = (float)blueCount / (float)maxCount * (1f - failRate);
		//
		int rateValue = Mathf.RoundToInt (redRate * 100);
		rateValue = Mathf.Clamp (rateValue, 0, 100);
		resDic [ClerkDesignType.主题企划] = rateValue;
		//
		rateValue = Mathf.RoundToInt (blueRate * 100);
		// Blue and green are kept at 1 or more while red may be 0.
		rateValue = Mathf.Clamp (rateValue, 1, 100);
		resDic [ClerkDesignType.培训教材] = rateValue;
		//
		rateValue = Mathf.RoundToInt (greenRate * 100);
		rateValue = Mathf.Clamp (rateValue, 1, 100);
		resDic [ClerkDesignType.设施图纸] = rateValue;
		//
		rateValue = 100 - resDic [ClerkDesignType.主题企划] - resDic [ClerkDesignType.培训教材] - resDic [ClerkDesignType.设施图纸];
		rateValue = Mathf.Clamp (rateValue, 0, 100);
		resDic [ClerkDesignType.失败] = rateValue;
		return  resDic;
	}
	//
	static public Dictionary<ClerkDesignType, int> Get员工创意加成(ClerkData clerkDA,Dictionary<ClerkDesignType, int> rateDic) {
		Dictionary<ClerkDesignType, int> resDic = new Dictionary<ClerkDesignType,int> ();
		float like教材 = 0;
		float like主题 = 0;
		float like设施 = 0;
		//
		float redAs = 0;
		float rlueAs = 0;
		// Failure over 17 marks all three as favoured. Otherwise each share is taken as a
		// fraction of the non-failure part, 100-fail.
		if (rateDic [ClerkDesignType.失败] > 17) {
			resDic [ClerkDesignType.主题企划] = 1;
			resDic [ClerkDesignType.培训教材] = 1;
			resDic [ClerkDesignType.设施图纸] = 1;
		}else {
			like教材 = (float)(rateDic [ClerkDesignType.培训教材])/(float)(100-rateDic [ClerkDesignType.失败]);
			like主题 = (float)(rateDic [ClerkDesignType.主题企划])/(float)(100-rateDic [ClerkDesignType.失败]);
			like设施 = (float)(rateDic [ClerkDesignType.设施图纸])/(float)(100-rateDic [ClerkDesignType.失败]);
			//员工的偏向技能
			float eloqaRate = (float)clerkDA.GetAbility (ClerkAbilityType.eloq)/(float)(clerkDA.GetAbility (ClerkAbilityType.eloq)+clerkDA.GetAbility (ClerkAbilityType.speed)+clerkDA.GetAbility (ClerkAbilityType.build));
			redAs = (float)clerkDA.GetAbility (ClerkAbilityType.speed)/(float)(clerkDA.GetAbility (ClerkAbilityType.eloq)+clerkDA.GetAbility (ClerkAbilityType.speed)+clerkDA.GetAbility (ClerkAbilityType.build));
			rlueAs = (float)clerkDA.GetAbility (ClerkAbilityType.build)/(float)(clerkDA.GetAbility (ClerkAbilityType.eloq)+clerkDA.GetAbility (ClerkAbilityType.speed)+clerkDA.GetAbility (ClerkAbilityType.build));
			if (eloqaRate > like教材) {
				resDic [ClerkDesignType.培训教材] = 1;
			} else {
				resDic [ClerkDesignType.培训教材] = -1;
			}
			if (redAs > like主题) {
				resDic [ClerkDesignType.主题企划] = 1;
			} else {
				resDic [ClerkDesignType.主题企划] = -1;
			}
			if (rlueAs > like设施) {
				resDic [ClerkDesignType.设施图纸] = 1;
			} else {
				resDic [ClerkDesignType.设施图纸] = -1;
			}
		}
		return resDic;
	}
	//创意 花费
	static public int Get创意消费金钱(ClerkData mgrCDA,int menberCount, IdeaVO iVO) {
		// Base cost from config plus 500 per member: a base of 1000 with three members gives 2500.
		int value =BaseSingle<ConfigManager>.GetInstance ().configDic["clerkDesignCost"] + menberCount * 500;
		float rate = 1;
		int saveValue = 0;
		BaseSingle<StoreEffectExecuteManager>.GetInstance ().Get头脑风暴花费的金钱变化 (ref saveValue
			, ref rate);
		//创意
		if (iVO != null) {
			if(iVO.effect.type == StoreEffectType.创意Idea_头脑风暴创意金钱变化){
				ProductEffectValueData_894 vData = iVO.effect.effectValue as ProductEffectValueData_894;
				// An idea rate adds to the multiplier of 1 after store effects, so 0.2 turns 2500
				// into 3000 before the flat saving is added.
				rate += vData.rate;
			}
		}
		// The flat change is applied after scaling, and the total never goes below 0.
		return Mathf.Max((int)(value * rate)+saveValue,0);
	}
	//创意 时间
	static public int Get创意消费时间(ClerkData mgrCDA, IdeaVO iVO) {
		int time = BaseSingle<ConfigManager>.GetInstance ().configDic["clerkDesignTime"];
		int ssValue = 0;
		BaseSingle<StoreEffectExecuteManager>.GetInstance ().Get头脑风暴花费的时间变化 (ref ssValue);
		//创意
		if (iVO != null) {
			if(iVO.effect.type == StoreEffectType.创意Idea_头脑风暴创意时间变化){
				ProductEffectValueData_895 vData = iVO.effect.effectValue as ProductEffectValueData_895;
				ssValue += vData.time;
			}
		}
		// Flat changes from store effects and the idea add to the configured time, with 1 as the
		// minimum.
		return Mathf.Max(time +ssValue,1);
	}
	//创意 产出
	static public int Get创意产生道具数量(StoreProductData spDA, IdeaVO iVO) {
		int count = 0;
		if (spDA.type == StoreProductType.教材textbook) {
			// Level 1 items yield 3, level 2 yield 2, level 3 yield 1; any other level or product
			// type starts at 0 before the idea bonus.
			switch ((spDA.ProductVO as TextbookVO).level) {
			case 1:
				count = 3;
				break;
			case 2:
				count = 2;
				break;
			case 3:
				count = 1;
				break;
			}
		} else if (spDA.type == StoreProductType.设计图blueprint) {
			switch ((spDA.ProductVO as CaseBlueprintVO).level) {
			case 1:
				count =3;
				break;
			case 2:
				count = 2;
				break;
			case 3:
				count = 1;
				break;
			}
		} 
		//创意
		if (iVO != null) {
			if(iVO.effect.type == StoreEffectType.创意Idea_头脑风暴创意产出数量变化){
				ProductEffectValueData_893 vData = iVO.effect.effectValue as ProductEffectValueData_893;
				count += vData.count;
			}
		}
		return count;
	}
	//财务卡插槽最大值
	static public Dictionary<FinanceCardType,int> Get会计师卡牌插槽数量(ClerkData mgrCDA) {
		int skeptical = 0;
		int saving = 0;
		//财务卡牌插槽
		Dictionary<FinanceCardType,int> cardMDic = new Dictionary<FinanceCardType, int> ();
		// Without a manager the store still gets one income card slot and no saving slot.
		if (mgrCDA == null) {
			skeptical = 1;
		}else {
			int rowling = mgrCDA.GetBaseAbility (ClerkAbilityType.eloq);
			int rstored = mgrCDA.GetBaseAbility (ClerkAbilityType.cashier);

			// When both abilities are 50 or below only one slot is given, to the higher one; a tie
			// goes to saving.
			if (rowling <= 50 && rstored <= 50) {
				if (rowling > rstored) {
					//开源
					skeptical = 1;
					saving = 0;
				}else {
					//节流
					skeptical = 0;
					saving = 1;
				}
			}else {
				// Otherwise each ability maps on its own: up to 50 gives 0, up to 100 gives 1,
				// above 100 gives 2; eloq 80 and cashier 30 give one income slot and none for
				// saving.
				if (rowling <= 50) {
					skeptical = 0;
				}else if( rowling <= 100) {
					skeptical = 1;
				}else {
					skeptical = 2;
				}
				if (rstored <= 50) {
					saving = 0;
				}else if( rstored <= 100) {
					saving = 1;
				}else {
					saving = 2;
				}
			}
		}
		//受特殊效果影响
		BaseSingle<StoreEffectExecuteManager>.GetInstance ().Get设定财务卡槽最大值(ref skeptical, ref saving);
		//
		cardMDic[FinanceCardType.开源卡] = skeptical;
		cardMDic[FinanceCardType.节流卡] = saving;
		return cardMDic;
	}
	//培训员工时候 培训成功率
	static public int Get培训成功机率(ClerkData clerkDA,TextbookVO tbVO) {
		int process;
		if (tbVO.effect.type == StoreEffectType.教材Textbook_员工属性改变) {
			ProductEffectValueData_801 vData = tbVO.effect.effectValue as ProductEffectValueData_801;
			// For ability training the odds follow the room left under the potential: potential 80
			// and base 50 give 30, so 33.
			int bValue = clerkDA.GetBaseAbility ((ClerkAbilityType)vData.attType);
			int potential = clerkDA.GetPotential((ClerkAbilityType)vData.attType) - bValue;
			if (potential < 0) {
				potential = 0;
			}
			process = (int)(potential * 1.1f);
		} else if (tbVO.effect.type == StoreEffectType.教材Textbook_员工属性上限改变) {
			ProductEffectValueData_807 vData = tbVO.effect.effectValue as ProductEffectValueData_807;
			int bValue = clerkDA.GetBasePotential((ClerkAbilityType)vData.attType);
			// For potential training the room is MaxPotential minus the base potential: base
			// potential 120 gives 30, so 33.
			int lPotential  = MaxPotential - bValue;
			if (lPotential < 0) {
				lPotential = 0;
			}
			process = (int)(lPotential * 1.1f);
		} else {
			// Other textbooks use their own configured rate as a percentage.
			process = (int)(tbVO.spEffRate * 100);
		}
		int redpd = 0;
		float pv = 0;
		BaseSingle<StoreEffectExecuteManager>.GetInstance ().Get培训员工时培训成功率额外变化 (ref redpd, ref pv);
		process = (int)(process * (1f + pv)) + redpd;
		// Effects scale first, then add a flat amount, and the result is clamped to 0..100.
		process=Mathf.Clamp(process,0,100);
		return process;
	}
	//培训员工时候 培训经理属性加成
	static public int Get经理培训加成(ClerkData mgrCDA=null) {
		// No manager means no bonus; otherwise, with llValue at 0, the result is the flat amount
		// returned by the store effects.
		if (mgrCDA == null) {
			return 0;
		}
		int llValue =0;
		int lpValue = 0;
		float fvValue = 0;
		BaseSingle<StoreEffectExecuteManager>.GetInstance ().Get培训员工时经理加成值额外变化变化 (ref lpValue
			, ref fvValue);
		return (int)(llValue * (1 + fvValue)) + lpValue;
	}
	/// <summary>
	/// 员工体力最大值
	/// </summary>
	/// <returns>The clerk hp max.</returns>
	static public int Get员工体力最大值(ClerkData clerkDA)
	{
		int peakCount = clerkDA.GetBaseAbility (ClerkAbilityType.carry);
		// Carry 45 gives 100+180=280; the 1000 cap is reached at carry 225.
		int hpMax=100+peakCount*4;
		if(hpMax>1000){
			hpMax=1000;
		}
		return hpMax;
	}
	//发现新顾客的概率
	static public int Get发现潜在客户机率(ClerkData mgrCDA,StoreOfficeAdvData advDA) {
		List<VisitorVO> vovList = advDA.GetUnFindVisitorList ();
		// With nothing left to discover the chance is 0.
		if (vovList.Count <= 0) {
			return 0;
		}
		int bValue = 20;
		if (vovList.Count <= 10) {
			// The base of 20 shrinks when ten or fewer visitors remain: 5 left gives
			// 20-RoundToInt(12)=8, and 1 left gives 0.
			bValue -= Mathf.RoundToInt (20 * ((11 - vovList.Count) / 10.0f));
		}
		// Manager eloq moves the chance by half its distance from 50: eloq 70 adds 10, so 8
		// becomes 18.
		int value = Mathf.RoundToInt ((mgrCDA.GetAbility (ClerkAbilityType.eloq) - 50) * 0.5f) + bValue;
		int re = 0;
		float fv = 0f;
		BaseSingle<StoreEffectExecuteManager>.GetInstance ().Get发现新顾客机率变化 (advDA.RegionId, ref re
			, ref fv);
		// Regional effects scale and then add to the chance, and the result is clamped to 0..100.
		return Mathf.Clamp(Mathf.RoundToInt(value* (1f + fv))+re, 0,100);
	}
}
