using UnityEngine;
using UnityEngine.SocialPlatforms;

public struct AchievementInfo {
	public string achieveId;
	public string achieveDesc;
	
	public AchievementInfo(string szAchieveId, string szAchieveDesc) {
		achieveId = szAchieveId;
		achieveDesc = szAchieveDesc;
	}
}

public class MySocial {
	
	private bool	m_userAuthened	=	false;
	
	public bool userAuthened {
		get { return m_userAuthened; }
	}
	
	public int rankup1_Rank = 1;
	public int rankup2_Rank = 4;
	public int rankup3_Rank = 7;
	public int rankup4_Rank = 11;
	
	//击杀奖章
	public int endlessKill1_Kills = 50;
	public int endlessKill2_Kills = 100;
	public int endlessKill3_Kills = 150;
	public int endlessKill4_Kills = 200;
	public int endlessKill5_Kills = 250;
	public int endlessKill6_Kills = 300;
	
	//生存奖章
	public int endlessSurvive1_Time = 180;
	public int endlessSurvive2_Time = 300;
	public int endlessSurvive3_Time = 420;
	public int endlessSurvive4_Time = 600;
	public int endlessSurvive5_Time = 720;
	//累计击杀
	public int totalKill1_Kills = 100;
	public int totalKill2_Kills = 500;
	public int totalKill3_Kills = 2000;
	public int totalKill4_Kills = 5000;
	public int totalKill5_Kills = 10000;
	public int totalKill6_Kills = 20000;
	public int totalKill7_Kills = 50000;
	
	public int timeKill_Time = 5;
	public int timeKill1_Kills = 5;
	public int timeKill2_Kills = 8;
	public int timeKill3_Kills = 10;
	
	public int useMissile1_Times = 50;
	public int useMissile2_Times = 500;
	public int useMissile3_Times = 2000;
	public int useMissile4_Times = 5000;
	
	public int repair1_Times = 10;
	public int repair2_Times = 50;
	public int repair3_Times = 200;
	
	private string[] lbId = { "lbhightestscore", "lbtopsecrethightestscore", "lbtotalenemies" };
	//the weird lowercase name is an ugly bug of android sdk format, do not edit
	public AchievementInfo[] achieveInfo = {
		new AchievementInfo( "achcompletealltask", "Complete all normal tasks" ),
		new AchievementInfo( "achcompletetopsecrettasks", "Complete all top secret tasks" ),
		new AchievementInfo( "achrankup1", "Rank up to Second Lieutenant" ),
		new AchievementInfo( "achrankup2", "Rank up to Major" ),
		new AchievementInfo( "achrankup3", "Rank up to General" ),
		new AchievementInfo( "achrankup4", "Rank up to General of the Air Force" ),	
		new AchievementInfo( "achendlesskill1", "Kill 50 enemies in endless mode" ),
		new AchievementInfo( "achendlesskill2", "Kill 100 enemies in endless mode" ),
		new AchievementInfo( "achendlesskill3", "Kill 150 enemies in endless mode" ),
		new AchievementInfo( "achendlesskill4", "Kill 200 enemies in endless mode" ),
		new AchievementInfo( "achendlesskill5", "Kill 250 enemies in endless mode" ),
		new AchievementInfo( "achendlesskill6", "Kill 300 enemies in endless mode" ),	
		new AchievementInfo( "achendlesssurvive1", "Survive 3 minutes in endless mode" ),
		new AchievementInfo( "achendlesssurvive2", "Survive 5 minutes in endless mode" ),
		new AchievementInfo( "achendlesssurvive3", "Survive 7 minutes in endless mode" ),
		new AchievementInfo( "achendlesssurvive4", "Survive 10 minutes in endless mode" ),
		new AchievementInfo( "achendlesssurvive5", "Survive 12 minutes in endless mode" ),	
		new AchievementInfo( "achtotalkill1", "Kill 100 enemies totally" ),
		new AchievementInfo( "achtotalkill2", "Kill 500 enemies totally" ),
		new AchievementInfo( "achtotalkill3", "Kill 2,000 enemies totally" ),
		new AchievementInfo( "achtotalkill4", "Kill 5,000 enemies totally" ),
		new AchievementInfo( "achtotalkill5", "Kill 10,000 enemies totally" ),
		new AchievementInfo( "achtotalkill6", "Kill 20,000 enemies totally" ),
		new AchievementInfo( "achtotalkill7", "Kill 50,000 enemies totally" ),	
		new AchievementInfo( "achtimekill1", "Kill 5 enemies in 5 seconds" ),
		new AchievementInfo( "achtimekill2", "Kill 8 enemies in 5 seconds" ),
		new AchievementInfo( "achtimekill3", "Kill 10 enemies in 5 seconds" ),
		new AchievementInfo( "achusemissile1", "Use missile 50 times" ),
		new AchievementInfo( "achusemissile2", "Use missile 500 times" ),
		new AchievementInfo( "achusemissile3", "Use missile 2000 times" ),
		new AchievementInfo( "achusemissile4", "Use missile 5000 times" ),
		new AchievementInfo( "achrepair1", "Repair 10 times" ),
		new AchievementInfo( "achrepair2", "Repair 50 times" ),
		new AchievementInfo( "achrepair3", "Repair 200 times" ),	
		new AchievementInfo( "achupgradegun1", "Fully upgrade Light Machine Gun" ),
		new AchievementInfo( "achupgradegun2", "Fully upgrade Middle Machine Gun" ),
		new AchievementInfo( "achupgradegun3", "Fully upgrade Heavy Machine Gun" ),
		new AchievementInfo( "achupgradegun4", "Fully upgrade Space Gun" )
	};
	
	static MySocial singleton = null;
	public static MySocial GetInstance() {
		if ( singleton == null ) {
			singleton = new MySocial();
		}
		
		return singleton;
	}

	private MySocial() {
		Social.localUser.Authenticate( (bool succes) => {
			m_userAuthened = succes;
			if (succes) {
				ReportAllLeaderboards();
				ReportAllAchievements();
			}
		});
	}
	
	//need login
	public void ShowLeaderboardUI() {
		Social.ShowLeaderboardUI();
	}
	
	//need login
	public void ShowAchievementsUI() {
		Social.ShowAchievementsUI();
	}
	
	//load achievements and update, need login
	private void ReportAllAchievements() {
		for(int i = 0; i < achieveInfo.Length; i++) {
			if(Config.GetInstance().m_achievementAchieved[i] == 1) {
				ReportAchievementCompleted((MyAchievement)i);			
			}
		}
	}
	
	private void ReportAllLeaderboards() {
		if(Config.GetInstance().m_endlessHighestScore > 0) {
				ReportLeaderboardScore(MyLeaderboard.EndlessScore, Config.GetInstance().m_endlessHighestScore);
		}
		
		if(Config.GetInstance().m_topSecretHighestScore > 0) {
				ReportLeaderboardScore(MyLeaderboard.EndlessTopSecretScore, Config.GetInstance().m_topSecretHighestScore);
		}
		
		if(Config.GetInstance().m_totalKilledEnemies > 0) {
				ReportLeaderboardScore(MyLeaderboard.TotalKilledEnemies, Config.GetInstance().m_totalKilledEnemies);
		}
	}
	
	//need login
	public void ReportLeaderboardScore(MyLeaderboard lb, int score) {
		if(!m_userAuthened) {
			return;
		}
		
		if(Application.platform == RuntimePlatform.IPhonePlayer) {
			Social.ReportScore (score, "com.brivaren.airshooter." + lbId[(int)lb], (bool success) => {
            });
		}
	}
	
	//need login
	public void ReportAchievementCompleted(MyAchievement achieve) {
		Config.GetInstance().m_achievementAchieved[(int)achieve] = 1;
		
		if(!m_userAuthened) {
			return;
		}
		
		if(Application.platform == RuntimePlatform.IPhonePlayer) {
			IAchievement achieveData = Social.CreateAchievement();
			achieveData.id = "com.brivaren.airshooter." + achieveInfo[(int)achieve].achieveId;   //需要加这个前缀
			achieveData.percentCompleted = 100.0;

			achieveData.ReportProgress ((bool result) => {
        	});
		}        
	}
}
