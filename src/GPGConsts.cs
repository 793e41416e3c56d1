/// <summary>
/// Holds string identifiers as public compile-time constants: one each for the app, an ad unit and
/// a leaderboard, then forty achievement identifiers. The class has no methods or state, so other
/// code reads the fields directly through the class name. Because every field is const, its value
/// is copied into each call site at compile time, and code in another assembly sees a changed value
/// only after that assembly is rebuilt.
/// </summary>
public class GPGConsts
{
	public const string AppID = "YOUR_GPG_APP_ID";
	
	public const string AdId = "YOUR_AD_UNIT_ID";
	
	public const string LeaderboardID = "YOUR_LEADERBOARD_ID";
	
	/// <summary>
	/// The achievement constants share one snake_case pattern, achievement_ plus a name, unlike the
	/// three PascalCase identifiers above; each must be referenced exactly as spelled here, so
	/// renaming a field means updating every reference to it.
	/// </summary>
	public const string achievement_good_start = "YOUR_ACHIEVEMENT_GOOD_START_ID"; 
	
	public const string achievement_bad_luck = "YOUR_ACHIEVEMENT_BAD_LUCK_ID"; 
	
	public const string achievement_toasted = "YOUR_ACHIEVEMENT_TOASTED_ID"; 
	
	public const string achievement_close_one = "YOUR_ACHIEVEMENT_CLOSE_ONE_ID"; 
	
	public const string achievement_lazy_monster = "YOUR_ACHIEVEMENT_LAZY_MONSTER_ID"; 
	
	public const string achievement_float_with_style = "YOUR_ACHIEVEMENT_FLOAT_WITH_STYLE_ID"; 
	
	public const string achievement_shopping_spree = "YOUR_ACHIEVEMENT_SHOPPING_SPREE_ID"; 
	
	public const string achievement_determined = "YOUR_ACHIEVEMENT_DETERMINED_ID"; 
	
	public const string achievement_skilled = "YOUR_ACHIEVEMENT_SKILLED_ID"; 
	
	public const string achievement_masterful = "YOUR_ACHIEVEMENT_MASTERFUL_ID"; 
	
	public const string achievement_noodle_god = "YOUR_ACHIEVEMENT_NOODLE_GOD_ID"; 
	
	public const string achievement_throughout = "YOUR_ACHIEVEMENT_THROUGHOUT_ID"; 
	
	public const string achievement_endurance = "YOUR_ACHIEVEMENT_ENDURANCE_ID"; 
	
	public const string achievement_hard_reality = "YOUR_ACHIEVEMENT_HARD_REALITY_ID"; 
	
	public const string achievement_so_much_win = "YOUR_ACHIEVEMENT_SO_MUCH_WIN_ID"; 
	
	public const string achievement_frostbite = "YOUR_ACHIEVEMENT_FROSTBITE_ID"; 
	
	public const string achievement_so_close = "YOUR_ACHIEVEMENT_SO_CLOSE_ID"; 
	
	public const string achievement_shy_monster = "YOUR_ACHIEVEMENT_SHY_MONSTER_ID"; 
	
	public const string achievement_post_mortem = "YOUR_ACHIEVEMENT_POST_MORTEM_ID"; 
	
	public const string achievement_manuver_master = "YOUR_ACHIEVEMENT_MANUVER_MASTER_ID"; 
	
	public const string achievement_quick_reaction = "YOUR_ACHIEVEMENT_QUICK_REACTION_ID"; 
	
	public const string achievement_green_green_green = "YOUR_ACHIEVEMENT_GREEN_GREEN_GREEN_ID"; 
	
	public const string achievement_unlucky = "YOUR_ACHIEVEMENT_UNLUCKY_ID"; 
	
	public const string achievement_really_unlucky = "YOUR_ACHIEVEMENT_REALLY_UNLUCKY_ID"; 
	
	public const string achievement_tough = "YOUR_ACHIEVEMENT_TOUGH_ID"; 
	
	public const string achievement_unbeatable = "YOUR_ACHIEVEMENT_UNBEATABLE_ID"; 
	
	public const string achievement_not_disappointed = "YOUR_ACHIEVEMENT_NOT_DISAPPOINTED_ID"; 
	
	public const string achievement_welcome_again = "YOUR_ACHIEVEMENT_WELCOME_AGAIN_ID"; 
	
	public const string achievement_secret_knowledge = "YOUR_ACHIEVEMENT_SECRET_KNOWLEDGE_ID"; 
	
	public const string achievement_balanced = "YOUR_ACHIEVEMENT_BALANCED_ID"; 
	
	public const string achievement_social_person = "YOUR_ACHIEVEMENT_SOCIAL_PERSON_ID"; 
	
	public const string achievement_competitor = "YOUR_ACHIEVEMENT_COMPETITOR_ID"; 
	
	public const string achievement_achiever = "YOUR_ACHIEVEMENT_ACHIEVER_ID"; 
	
	public const string achievement_likeable = "YOUR_ACHIEVEMENT_LIKEABLE_ID"; 
	
	public const string achievement_training_perfection = "YOUR_ACHIEVEMENT_TRAINING_PERFECTION_ID"; 
	
	public const string achievement_icarus_macaroni_perfection = "YOUR_ACHIEVEMENT_ICARUS_MACARONI_PERFECTION_ID"; 
	
	public const string achievement_flying_noodles_perfection = "YOUR_ACHIEVEMENT_FLYING_NOODLES_PERFECTION_ID"; 
	
	public const string achievement_grand_prize_perfection = "YOUR_ACHIEVEMENT_GRAND_PRIZE_PERFECTION_ID"; 
	
	public const string achievement_frozen_pasta_perfection = "YOUR_ACHIEVEMENT_FROZEN_PASTA_PERFECTION_ID"; 
	
	public const string achievement_spaghetti_overtime_perfection = "YOUR_ACHIEVEMENT_SPAGHETTI_OVERTIME_PERFECTION_ID";
}
