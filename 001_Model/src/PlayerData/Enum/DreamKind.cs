using Common;

namespace Model.PlayerData.Enum
{
	/// <summary>
	/// 夢の種類
	/// </summary>
	public enum DreamKind
	{
		/*************************
		 *        普通の職
		 *************************/
		/// <summary>通常（なし）</summary>
		[ResourceStringEnum("なし")]
		Normal_Nothing			= 0,

		/// <summary>お仕事（ゲームクリエイター）</summary>
		[ResourceStringEnum("ゲームクリエイター")]
		Normal_GameCreator		= 1,

		/// <summary>お仕事（アニメ監督）</summary>
		[ResourceStringEnum("アニメ監督")]
		Normal_Anime			= 2,

		/// <summary>お仕事（漫画家）</summary>
		[ResourceStringEnum("漫画家")]
		Normal_Manga			= 3,

		/// <summary>お仕事（学校の先生）</summary>
		[ResourceStringEnum("学校の先生")]
		Normal_Teacher			= 4,

		/// <summary>お仕事（ユーチューバー）</summary>
		[ResourceStringEnum("ユーチューバー")]
		Normal_Youtuber			= 5,

		/// <summary>お仕事（警察官）</summary>
		[ResourceStringEnum("警察官")]
		Normal_Police			= 6,

		/// <summary>お仕事（料理人）</summary>
		[ResourceStringEnum("料理人")]
		Normal_Cook				= 7,

		/// <summary>お仕事（パティシエ）</summary>
		[ResourceStringEnum("パティシエ")]
		Normal_Patissier		= 8,

		/// <summary>お仕事（パン屋）</summary>
		[ResourceStringEnum("パン屋")]
		Normal_Bakery			= 9,

		/// <summary>お仕事（俳優）</summary>
		[ResourceStringEnum("俳優")]
		Normal_Actor			= 10,

		/// <summary>お仕事（ミュージシャン）</summary>
		[ResourceStringEnum("ミュージシャン")]
		Normal_Musician			= 11,

		/// <summary>お仕事（宇宙飛行士）</summary>
		[ResourceStringEnum("宇宙飛行士")]
		Normal_Astronaut		= 12,

		/// <summary>お仕事（レスキュー隊）</summary>
		[ResourceStringEnum("レスキュー隊")]
		Normal_Rescue			= 13,

		/// <summary>お仕事（建築士）</summary>
		[ResourceStringEnum("建築士")]
		Normal_Architect		= 14,

		/// <summary>お仕事（科学者）</summary>
		[ResourceStringEnum("科学者")]
		Normal_Scientist		= 15,


		/*************************
		 *      女子に愛されたい
		 *************************/
		/// <summary>女子に愛されたい（女子にモテたい）</summary>
		[ResourceStringEnum("女子にモテたい")]
		Loved_Simple			= 100,

		/// <summary>女子に愛されたい（女子に「あててんのよ」と言われたい）</summary>
		[ResourceStringEnum("女子に「あててんのよ」と言われたい")]
		Loved_Atetennoyo		= 101,

		/// <summary>女子に愛されたい（女子に「勘違いしないでよね」と言われたい）</summary>
		[ResourceStringEnum("女子に「勘違いしないでよね」と言われたい")]
		Loved_Tsundere			= 102,

		/// <summary>女子に愛されたい（女子と浜辺で捕まえてごらんなさいがしたい）</summary>
		[ResourceStringEnum("女子と浜辺で捕まえてごらんなさいがしたい")]
		Loved_Beach				= 103,

		/// <summary>女子に愛されたい（女子と一緒にプールに行きたい）</summary>
		[ResourceStringEnum("女子と一緒にプールに行きたい")]
		Loved_Pool				= 104,

		/// <summary>女子に愛されたい（女子と文房具を貸し借りしたい）</summary>
		[ResourceStringEnum("女子と文房具を貸し借りしたい")]
		Loved_Stationery		= 105,

		/// <summary>女子に愛されたい（女子をおんぶしたい）</summary>
		[ResourceStringEnum("女子をおんぶしたい")]
		Loved_PiggybackRide		= 106,

		/// <summary>女子に愛されたい（女子をマッサージしたい）</summary>
		[ResourceStringEnum("女子をマッサージしたい")]
		Loved_Massage 			= 107,

		/// <summary>女子に愛されたい（女子に踏まれたい）</summary>
		[ResourceStringEnum("女子に踏まれたい")]
		Loved_Stepped			= 108,


		/*************************
		 *		プロになりたい
		 *************************/
		/// <summary>プロになりたい（プロ野球選手になりたい）</summary>
		[ResourceStringEnum("プロ野球選手になりたい")]
		BePro_Simple			= 200,

		/// <summary>プロになりたい（貧乏なのでプロになって家族を楽させたい）</summary>
		[ResourceStringEnum("貧乏なのでプロになって家族を楽させたい")]
		BePro_ForFamily			= 201,

		/// <summary>プロになりたい（プロになってもっとうまくなりたい）</summary>
		[ResourceStringEnum("プロになってもっとうまくなりたい")]
		BePro_Improve			= 202,

		/// <summary>プロになりたい（メジャーリーガーになりたい）</summary>
		[ResourceStringEnum("メジャーリーガーになりたい")]
		BePro_Major				= 203,

		/// <summary>プロになりたい（野球で世界一の選手になりたい）</summary>
		[ResourceStringEnum("野球で世界一の選手になりたい")]
		BePro_NumberOne			= 204,


		/*************************
		 *		甲子園めざす
		 *************************/
		/// <summary>甲子園めざす（目指せ甲子園）</summary>
		[ResourceStringEnum("目指せ甲子園")]
		Koshien_Participation	= 300,

		/// <summary>甲子園めざす（目指せ甲子園優勝）</summary>
		[ResourceStringEnum("目指せ甲子園優勝")]
		Koshien_Victory			= 301,
	}
}
