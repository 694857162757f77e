/*
 * Lists every scene in order: menu and information screens first, then the playable levels, then
 * the outro, a loading scene and a marketing scene. Each value comes from its position, so
 * inserting or moving an entry renumbers every later one.
 */
using UnityEngine;

public enum GameLevel {
	TitleScreen_G2,
	GameIntroduction,
	LevelSelect,
	Achievements,
	GameHelp,
	GameInformation,
	
	/// <summary>
	/// First playable level; the entries above it are menus and information screens.
	/// </summary>
	GameLevel_G2_intro_controls_basic, 
	GameLevel_G2_intro_controls_jump,
	GameLevel_G2_intro_controls_pressure_plate,
	/// <summary>
	/// Each CutScene entry sits directly before the level that introduces the enemy or item in its
	/// name.
	/// </summary>
	CutScene_monkey,
	GameLevel_G2_intro_enemy_monkey,
	GameLevel_G2_enemy_monkey_squash_trap,
	CutScene_rocket,
	GameLevel_G2_intro_item_rocket,
	GameLevel_G2_rocket_precision_easy,
	GameLevel_G2_rocket_precision_cogs,
	GameLevel_G2_intro_conveyor,	
	GameLevel_G2_conveyor_reverse_to_open_gate,
	GameLevel_G2_conveyor_draw_bridge,	
	CutScene_magnet,
	GameLevel_G2_intro_item_magnet,
	GameLevel_G2_magnet_two_under_floor,
	GameLevel_G2_magnet_maneuver_box_around_obstacles,
	GameLevel_G2_enemy_monkey_symetrical_plates,
	CutScene_clown,
	GameLevel_G2_intro_enemy_clown,	
	GameLevel_G2_enemy_clown_pushes_box_on_trigger_simple,	
	GameLevel_G2_conveyor_drop_box_on_clown,
	CutScene_grappling,
	GameLevel_G2_intro_item_grappling,
	GameLevel_G2_intro_prop_pulleys,	
	GameLevel_G2_grapple_part_the_cogs,	
	CutScene_toyRocket,
	GameLevel_G2_intro_enemy_rocket,
	GameLevel_G2_pulley_mayhem_two,	
	GameLevel_G2_magnet_synchronous_sliders,	
	GameLevel_G2_magnet_launch_off,	
	GameLevel_G2_rocket_dual_rotary_arm_cog,	
	GameLevel_G2_enemy_monkey_mayhem,
	GameLevel_G2_OA_conveyor_vendingmachine,    
    GameLevel_G2_magnet_push_clown_off_button,
    GameLevel_G2_enemy_monkey_rube_goldberg_machine,
    GameLevel_G2_enemy_clown_magnet_surfing,
    GameLevel_G2_rocket_two_rotary_arm_cogs,
    GameLevel_G2_rocket_there_and_back_again,
    GameLevel_G2_OA_its_a_trap,
    GameLevel_G2_grapple_wall_rockets,
    GameLevel_G2_rocket_up_and_fall_down_the_cog_shoot,
    GameLevel_G2_rocket_circus_two,
    GameLevel_G2_grapple_wall_cogs,
    GameLevel_G2_OA_enemy_clown_therun,
    GameLevel_G2_pulley_mayhem,
	GameLevel_G2_rocket_circus,
	GameLevel_G2_grapple_escape_cog_field,
	
	/// <summary>
	/// Everything from here on follows the last playable level.
	/// </summary>
	CutScene_outro,
	BlankLoading,
	Marketing
	
}
