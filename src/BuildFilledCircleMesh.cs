using UnityEngine;

/// <summary>
/// The attack/defense/PM triangle of a player card. Each Set*Flag keeps one corner's value in
/// percent (0-100) and whether it last went up; RecalculateMesh and SetTrianglePos turn the three
/// values into the corner positions (attack at the top, defense lower right, PM lower left, each
/// at fRadius * value / 100 from the centre). Only the positions are kept; no mesh is drawn.
/// </summary>
public class BuildFilledCircleMesh : MonoBehaviour
{
	public float fRadius = 100.0f;

	float fAttack;
	float fDefense;
	float fPM;
	bool bAttackUp;
	bool bDefenseUp;
	bool bPMUp;
	Vector3[] vertices = new Vector3[3];

	public void SetAttackFlag(bool bIsUp, float fValue)
	{
		bAttackUp = bIsUp;
		fAttack = Clamp(fValue);
	}

	public void SetDefenseFlag(bool bIsUp, float fValue)
	{
		bDefenseUp = bIsUp;
		fDefense = Clamp(fValue);
	}

	public void SetPMFlag(bool bIsUp, float fValue)
	{
		bPMUp = bIsUp;
		fPM = Clamp(fValue);
	}

	public void SetTrianglePos()
	{
		RecalculateMesh();
	}

	public void RecalculateMesh()
	{
		vertices[0] = Corner(90.0, fAttack);
		vertices[1] = Corner(-30.0, fDefense);
		vertices[2] = Corner(210.0, fPM);
	}

	Vector3 Corner(double fAngleDegree, float fPercent)
	{
		double rad = fAngleDegree * System.Math.PI / 180.0;
		float r = fRadius * fPercent / 100.0f;
		return new Vector3((float)(System.Math.Cos(rad) * r), (float)(System.Math.Sin(rad) * r), 0.0f);
	}

	static float Clamp(float fValue)
	{
		if (fValue < 0.0f) return 0.0f;
		if (fValue > 100.0f) return 100.0f;
		return fValue;
	}
}
