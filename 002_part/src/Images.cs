/*
 * Holds inspector-assigned icon textures and publishes this component through a static Instance so
 * other scripts can reach them without their own references.
 */
using UnityEngine;

public class Images : MonoBehaviour 
{
	/// <summary>
	/// Stays null until Start runs, so reads from other objects' Awake see null.
	/// </summary>
	private static Images instance = null;
	public static Images Instance {get{return instance;}}
	public Texture2D i_progress_boundary;
	public Texture2D i_lock_challenges;
	public Texture2D i_completed_challenges;
	public Texture2D i_prog_medal_t;
	public Texture2D i_prog_belt_t;
	public Texture2D i_fighter_white;
	public Texture2D i_fighter_black;
	public Texture2D i_challenges;
	public Texture2D i_challenges_white;
	public Texture2D i_wins_color;
	public Texture2D i_looses_color;
	public Texture2D i_movie;
	public Texture2D i_cart;
	public Texture2D i_money;
	public Texture2D i_gold;

	public Texture2D i_warning;
	public Texture2D i_good;
	public Texture2D i_history;
	public Texture2D i_health;
	
	public Texture2D i_movie_recover;
	public Texture2D i_movie_equipment;
	
	public Texture2D i_rect;
	
	public Texture2D i_attack;
	public Texture2D i_defense;
	public Texture2D i_kick;
	public Texture2D i_special;
	
	public Texture2D i_rate;
	void Start() 
	{
		// If several Images objects exist, the last one to start becomes Instance.
		instance = this;
	}


	void Update () {
	
	}
	

	
}
