/*
 * Creates three lobby panels from prefabs on first access and keeps them under this object for
 * reuse. Each property getter instantiates its prefab only while its cached reference is null,
 * parents it under this transform, and leaves it inactive. Later reads return the same instance.
 * Because Unity's null check also treats destroyed objects as null, a destroyed panel is rebuilt
 * on the next access. The public flags and CurDetailPopup are plain fields with no logic here.
 */
using UnityEngine;

public class UIStorage : MonoBehaviour {

    [HideInInspector]
    public bool TeamManagementInit = false;
    private GameObject tTeamManagement;
    public GameObject TeamManagement
    {
        get
        {
            if (tTeamManagement == null)
            {
                tTeamManagement = (GameObject)Instantiate(Resmanager.Load("UI/Lobby/New_TeamManagement", "prefab")) as GameObject;
                tTeamManagement.transform.parent = this.transform;
                tTeamManagement.SetActive(false);

            }
            return tTeamManagement;
        }
    }

    [HideInInspector]
    public bool CharactorDetailInit = false;
    private GameObject tCharactorDetail;
    public GameObject CharactorDetail
    {
        get
        {
            if (tCharactorDetail == null)
            {
                tCharactorDetail = (GameObject)Instantiate(Resmanager.Load("UI/Lobby/New_CharacterDetailRenewal", "prefab")) as GameObject;
                // The clone is renamed to drop the "(Clone)" suffix that Instantiate adds. The
                // TeamManagement panel keeps that suffix.
                tCharactorDetail.name = "New_CharacterDetailRenewal";
                tCharactorDetail.transform.parent = this.transform;
                tCharactorDetail.SetActive(false);

            }
            return tCharactorDetail;
        }
    }


    [HideInInspector]
    public bool PetDetailInit = false;
    private GameObject tPetDetail;
    public GameObject PetDetail
    {
        get
        {
            if (tPetDetail == null)
            {
                tPetDetail = (GameObject)Instantiate(Resmanager.Load("UI/Lobby/PetDetailRenewal", "prefab")) as GameObject;
                tPetDetail.name = "PetDetailRenewal";
                tPetDetail.transform.parent = this.transform;
                tPetDetail.SetActive(false);

            }
            return tPetDetail;
        }
    }

    [HideInInspector]
    public DetailPopupState CurDetailPopup = DetailPopupState.NONE;
}
