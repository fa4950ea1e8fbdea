using UnityEngine;

public partial class GameLogic : MonoBehaviour
{
	public static void GameOver( bool win)
	{
		// Runs once per level, because isEnd stays true through END_LEVEL and MENU.
		if( _this == null || isEnd) return;
		_this._win = win;
		_this._phase = GAME_PHASE.END_LEVEL;
		_this._time = 0;
		
		bool __isHighScore = false;
		if( win)
		{
			int __sacks = 0;
			// Sacks still alive. Exactly one gives LAST_HERO.
			foreach( Fertilizer __fertilizer in Fertilizer.all)
				if( __fertilizer.GetHealth() > 0) __sacks++;
			// each seed left in the sacks is worth 50 points
			_this._levelPoints += Fertilizer.GetCount() * 50;
			_this.plants.Victory( 50);
			foreach( SpecialButton __specialButton in (InputManager.Interface as InterfaceAPvDZ).specButton)
				__specialButton.WinLevel();
			
			bool __secret = AllLevels.WasBoughtSecret();
			if( __secret)
			{
				AllLevels.WinSecret();
				// loot of the carrot boxes that reached the sack
				foreach( CARROT_BOX_TYPE __box in CarrotBox.takenBox)
				{
					if( __box == CARROT_BOX_TYPE.COINS) _this._coinsCoins += 100;
					else if( __box == CARROT_BOX_TYPE.SPEC_FIRS_AID) Upgrade.AddSpec( (int)SPEC_TYPE.FERTILIZER, 1);
					else if( __box == CARROT_BOX_TYPE.SPEC_UNTOUCHABLE) Upgrade.AddSpec( (int)SPEC_TYPE.STREAM, 1);
					else if( __box == CARROT_BOX_TYPE.SPEC_ANNIHILATION) Upgrade.AddSpec( (int)SPEC_TYPE.ARMAGEDDON, 1);
					else if( __box >= CARROT_BOX_TYPE.UPGRADE_SUNFLOWER) Upgrade.TakeGadget( (UPGRADE_ENTITY)(__box - CARROT_BOX_TYPE.UPGRADE_SUNFLOWER));
				}
			}
			
			// a won level counts as passed even with no points
			__isHighScore = APvDZ_Progress.SetLevelPoints( Mathf.Max( 1, _this._levelPoints));
			
			switch( bossType)
			{
			case BOSS_TYPE.DEFAULT: APvDZ_Progress.UnlockAchievement( ACHIEVEMENT.CAPTAIN); break;
			case BOSS_TYPE.ZOMBOPOLEON: APvDZ_Progress.UnlockAchievement( ACHIEVEMENT.ZOMBOPOLEON); break;
			case BOSS_TYPE.DYSON: APvDZ_Progress.UnlockAchievement( ACHIEVEMENT.DYSON); break;
			case BOSS_TYPE.KING: APvDZ_Progress.UnlockAchievement( ACHIEVEMENT.KING); break;
			case BOSS_TYPE.DRACULA: APvDZ_Progress.UnlockAchievement( ACHIEVEMENT.DRACULA); break;
			case BOSS_TYPE.TOMATO: APvDZ_Progress.UnlockAchievement( ACHIEVEMENT.TOMATO); break;
			case BOSS_TYPE.PUMPKIN: APvDZ_Progress.UnlockAchievement( ACHIEVEMENT.PUMPKIN); break;
			case BOSS_TYPE.CUCUMBER: APvDZ_Progress.UnlockAchievement( ACHIEVEMENT.CUCUMBER); break;
			case BOSS_TYPE.CORN: APvDZ_Progress.UnlockAchievement( ACHIEVEMENT.CORN); break;
			}
			if( __sacks == 1) APvDZ_Progress.UnlockAchievement( ACHIEVEMENT.LAST_HERO);
			// counts towards 25 levels with the sacks undamaged
			if( !APvDZ_Progress.wasFertilizerDamage) APvDZ_Progress.IncParam( ACHIEVEMENT.INVINCIBLE);
			// A win resets the loss count that drives the loss offer.
			APvDZ_Progress._loseCount = 0;
			// the next level to play; after a location's last level, the next location (the final after the third),
			// and the finished location's level back to 0, so that the map reads 15/15;
			// a won secret level leaves its own level to play, and the end screen finds the secret won there
			if( !__secret)
			{
				// the lite trial ends at level 7: the map starts over (IF_ContainerLocation shows 7/15) until Upgrade.Unlock sets level 8
				if( APvDZ_Platform.isLite && !Upgrade.WasUnlocked() && curentLocationNumber == 0 && curentLevelNumber == 6) curentLevelNumber = 0;
				else if( curentLevelNumber < 14) curentLevelNumber++;
				else { curentLevelNumber = 0; curentLocationNumber++; }
			}
		}else
		{
			_this.plants.Lose();
			APvDZ_Progress._loseCount++;
		}
		
		// a coin for every 10 points, plus the coins picked up
		_this._levelCoins = _this._levelPoints / 10;
		Upgrade.AddCoins( _this._levelCoins + _this._coinsCoins);
		
		// the result screen sits on the result menus
		foreach( IF_Menu __menu in IF_Menu.all)
		{
			WinLoseAnimation __result = __menu.GetComponent<WinLoseAnimation>();
			if( __result != null) __result.Setup( _this._levelPoints, _this._levelCoins + _this._coinsCoins, __isHighScore);
		}
		Debug.Log( "GameOver " + (win ? "win" : "lose") + " points " + _this._levelPoints + " coins " + (_this._levelCoins + _this._coinsCoins));
	}
}
