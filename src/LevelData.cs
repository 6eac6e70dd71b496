/*
 * Holds up to 80 level layouts, each an 18 by 18 grid of bytes, in one serializable
 * three-dimensional array, starting all zero. addLevel and replaceSeed copy a caller's grid in
 * cell by cell, and getSeed copies one out into a new array, so callers never hold a reference
 * into the stored layouts.
 */
using UnityEngine;

[System.Serializable]
class LevelData{
	public byte[,,] levelSeeds;

	public LevelData() {
		this.levelSeeds = new byte[80,18,18];

		for (int world = 0; world < 80; world++) {
			for (int x = 0; x < 18; x++) {
				for (int y = 0; y < 18; y++) {
					this.levelSeeds[world,x,y] = 0;
				}
			}
		}
	}
	
	public void addLevel(int level, byte[,] seed) {
		// Index 80 or above is logged and dropped instead of written; addLevel and replaceSeed
		// both read an 18 by 18 block from seed, so a smaller grid throws.
		if (level >= this.levelSeeds.GetLength(0)) {
			Debug.Log ("overFlown 80 level limit");
			return;
		}
		Debug.Log ("Loaded to index: " + level);
		for (int i = 0; i < 18; i++) {
			for (int j = 0; j < 18; j++) {
				this.levelSeeds[level,i,j] = seed[i,j];
			}
		}
	}

	public byte[,] getSeed(int level) {
		byte[,] genSeed = new byte[18,18];
		Debug.Log ("Level in seed gen " + level);
		for (int i = 0; i < 18; i++) {
			for (int j = 0; j < 18; j++) {
				genSeed[i,j] = this.levelSeeds[level,i,j];
			}
		}
		return genSeed;
	}

	public void replaceSeed(int level, byte[,] seed){
		for (int i = 0; i < 18; i++) {
			for (int j = 0; j < 18; j++) {
				this.levelSeeds[level,i,j] = seed[i,j];
			}
		}
	}
}
