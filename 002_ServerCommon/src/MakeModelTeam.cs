using UnityEngine;

/// <summary>
/// The lobby's 3D screen ("3dScreen"): shows the team leader's model and the pet's model.
/// </summary>
public class MakeModelTeam : MonoBehaviour
{
	public CharModelViewUI HeroModel;
	public CharModelViewUI PetModel;

	public void MakeModel()
	{
		if (HeroModel != null)
			HeroModel.gameObject.SetActive(true);
	}

	public void MakePetModel()
	{
		if (PetModel != null)
			PetModel.gameObject.SetActive(true);
	}
}
