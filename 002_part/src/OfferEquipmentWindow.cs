/*
 * Offers a rewarded video for a piece of equipment. SetEquipment supplies the item, its picture
 * and the equipment screen, and drawContent only reads those fields, so SetEquipment belongs
 * before the window is shown. Watch passes the item and screen to the ads manager and reports
 * acceptance; Cancel saves player data and reports refusal.
 */
using UnityEngine;

public class OfferEquipmentWindow : BaseWindow{


    private GLEquipment equipment;
    private Texture2D image;
    private EquipmentsScreen equipmentsScreen;

    public OfferEquipmentWindow(Rect rect)
        : base(rect)
	{ }

	public override void drawContent(int windowID)
	{
        caption = Menu.Instance.Lang.GetString("offer_equipment");
        GUILayout.Space(20 * ratio);
        GUILayout.Label(Menu.Instance.Lang.GetString("offer_equipment_desc"), labelStyle, GUILayout.Width(260 * ratio), GUILayout.Height(84 * ratio));
		GUILayout.BeginHorizontal ();
		GUILayout.FlexibleSpace ();
		// The content is the image with empty text, centred by the FlexibleSpace on each side;
		// until SetEquipment runs, the image field is null.
		GUILayout.Label (new GUIContent (string.Empty, image), Menu.Instance.emptyStyleCenter, GUILayout.Width (100 * ratio), GUILayout.Height (100 * ratio));
		GUILayout.FlexibleSpace ();
		GUILayout.EndHorizontal ();
		GUILayout.Space (20 * ratio);
		if (GUILayout.Button (new GUIContent (" " + Menu.Instance.Lang.GetString ("watch"), Images.Instance.i_movie_equipment), Menu.Instance.yellowButtonStyle, GUILayout.Width (260 * ratio), GUILayout.Height (57 * ratio))) {
            Showing = false;
            // The equipment and screen go to the ads manager exactly as SetEquipment stored them.
            AdsManagerFyber.Instance.ShowRewardedAdEquipment(equipment, equipmentsScreen);
            InfinarioController.Instance.ReportOffer(context, "equipment", true);
        }
		GUILayout.Space (10 * ratio);
		if (GUILayout.Button (Menu.Instance.Lang.GetString ("cancel"), GUILayout.Width (260 * ratio), GUILayout.Height (57 * ratio))) {
            PreferencesManager.PlayerDefinition.boostOfferedCounter++;
            PreferencesManager.SavePlayerDefinition();
            Showing = false;
            InfinarioController.Instance.ReportOffer(context, "equipment", false);
        }
	}

    /// <summary>
    /// Stores references only. Calling it again before showing swaps the item used by the next draw
    /// and by the watch button.
    /// </summary>
    public void SetEquipment(GLEquipment equipment, Texture2D image, EquipmentsScreen equipmentsScreen)
    {
        this.equipment = equipment;
        this.image = image;
        this.equipmentsScreen = equipmentsScreen;
    }
}
