/*
 * Fades this renderer's _Emission colour toward a target picked at random from the col palette.
 * Each frame every channel steps by diff toward the target. Once red, green and blue are all
 * within 0.08 of it, a new target is drawn. Alpha is never stepped, so it keeps the value of the
 * first colour picked in OnEnable.
 */
using System;
using UnityScript.Lang;
using UnityEngine;

#pragma warning disable 618
#pragma warning disable 168
#pragma warning disable 219

[Serializable]
public class ParticleColorizer : MonoBehaviour
{
	public Color[] col;
	private Color col1;
	private Color col2;
	public float diff;
	public ParticleColorizer() {
		col = new Color[5];
	}

	public virtual void OnEnable() {
		col1 = newColor();
		col2 = newColor();
	}

	public virtual void Update() {
		// The bands are open, so a channel settles only if a step of diff can land strictly inside
		// the band. For example, with r at 0.50 and a target of 0.55, r already matches, because
		// 0.50 > 0.47 and 0.50 < 0.63.
		if (match(col1, col2, ((float) 0.08F))) {
			col2 = newColor();
		}
		if ((col1.r < col2.r)) { 
			col1.r = (col1.r + diff);
		} else if ((col1.r > col2.r)) { 
			col1.r = (col1.r - diff);
		}
		if ((col1.g < col2.g)) { 
			col1.g = (col1.g + diff);
		} else if ((col1.g > col2.g)) { 
			col1.g = (col1.g - diff);
		}
		if ((col1.b < col2.b)) { 
			col1.b = (col1.b + diff);
		} else if ((col1.b > col2.b)) { 
			col1.b = (col1.b - diff);
		}
		renderer.material.SetColor("_Emission", col1);
	}

	public virtual bool match(Color col1, Color col2, float threshold) {
		return (matchR(col1, col2, threshold) && matchG(col1, col2, threshold) && matchB(col1, col2, threshold));
	}

	public virtual bool matchR(Color col1, Color col2, float threshold) {
		return (((col1.r > (col2.r - threshold)) && (col1.r < (col2.r + threshold))));
	}

	public virtual bool matchG(Color col1, Color col2, float threshold) {
		return (((col1.g > (col2.g - threshold)) && (col1.g < (col2.g + threshold))));
	}

	public virtual bool matchB(Color col1, Color col2, float threshold) {
		return (((col1.b > (col2.b - threshold)) && (col1.b < (col2.b + threshold))));
	}

	public virtual Color newColor() {
		// Random.Range with ints excludes the upper bound, so any index from 0 to length minus 1
		// can come up. An empty col makes index 0 out of range.
		return col[UnityEngine.Random.Range(0, Extensions.get_length(col))];
	}

	public virtual void Main() {
	}
}

#pragma warning restore 649
#pragma warning restore 168
#pragma warning restore 219
