/// <summary>
/// The game's windows, screens, resource kinds, bonus kinds and timers. Each invalid entry is
/// first, so it has value 0, and window prefabs are named by value.
/// </summary>
public enum EGameWindow
{
	wnd_invalid,
	wnd_add_found,
	wnd_add_gems,
	wnd_banner,
	wnd_big_win,
	wnd_mega_win,
	wnd_bonus_game,
	wnd_bonus_game_box,
	wnd_bonus_game_card,
	wnd_extra_marks_present,
	wnd_free_spin_animation,
	wnd_help,
	wnd_level_up,
	wnd_out_of_coins,
	wnd_promo,
	wnd_rate_us,
	wnd_settings
}

public enum EScreen
{
	invalid,
	lobby,
	slots,
	match3
}

public enum EResourceType
{
	texture,
	material,
	atlas,
	sound
}

public enum EBonusType
{
	coins,
	gems,
	wild,
	scatter
}

public enum ETimer
{
	bonus
}
