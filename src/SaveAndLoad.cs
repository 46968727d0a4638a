/*
 * Copies a fixed set of PlayerPrefs values plus the Unibiller fuel balance into a 976-byte buffer
 * written to "sadata.sav", and restores them from that file. Save builds the buffer with
 * FillSaveData before writing; Load reads exactly that many bytes, rejects short files, then
 * LoadSaveData writes PlayerPrefs and FuelReady adjusts the fuel balance. FillSaveData and
 * LoadSaveData must use identical offsets, lengths, key prefixes and suffix converters, since the
 * file holds only raw values with no keys. m_bLoaded is set once Load finishes, both on the
 * failure paths and, on success, inside FuelReady.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;

public class SaveAndLoad : LantaRa.Singleton<SaveAndLoad>
{

	#region variables

	public bool m_bLoaded;

	/// <summary>
	/// Size of the whole layout: the last value, fuel, sits at offset 972 and takes 4 bytes.
	/// </summary>
	const int m_iByteNum = 976;
	int m_iNewLoadedFuel;
	/// <summary>
	/// Enemy IDs used as key suffixes, one per slot of the 26-entry enemy block; slot i maps to the
	/// ID at index i.
	/// </summary>
	int[] m_aiEnemiesID = {0, 1, 2, 3, 4, 5, 6, 7, 9, 10,
						  11, 12, 14, 19, 20, 22, 27, 28, 29, 30,
						  31, 32, 33, 34, 35, 36};

	const string m_ksTower = "TS_";
	const string m_ksPUSave = "PowerUp_";
	const string m_ksPowerUp = "PU_";
	const string m_ksEnemy = "Enemy_";
	const string m_ksLevelSave = "LEVEL_";
	const string m_ksStars = "Stars";
	const string m_ksLevelsFinished = "LevelsFinished_";
	const string m_ksWeekPlayed = "WeekPlayed_";
	const string m_ksEnemiesKilled = "EnemiesKilled_";
	const string m_ksOnlyOrNoTowerForLevels = "OnlyOrNoTower_";
	const string m_ksManyPowerUp = "ManyPowerUp_";
	const string m_ksLevelsWithoutTowers = "LevelsWithoutTowers";
	const string m_ksSpecialElements = "SpecialElements";
	const string m_ksCoinTouched = "CoinTouched";
	const string m_ksFuel = "Fuel";

	/// <summary>
	/// Buffer shared by Save, Load and both loop helpers; Save reallocates it zeroed before
	/// filling.
	/// </summary>
	byte[] m_aoData;



	#endregion



	#region Functions

	public void Load()
	{
		FileStream l_fsInFile;
		BinaryReader l_brReader;

		try
		{
			// A relative path, so the file is resolved against the process working directory;
			// FileMode.Open throws if it does not exist, and that exception is an IOException
			// handled below.
			l_fsInFile = new FileStream("sadata.sav", FileMode.Open);
			l_brReader = new BinaryReader(l_fsInFile);
		}
		catch (IOException ex)
		{
			Debug.Log(ex.Message + "\n Cannot open file.");
			m_bLoaded = true;
			return;
		}
		catch (System.IO.IsolatedStorage.IsolatedStorageException ex)
		{
			Debug.Log(ex.Message);
			m_bLoaded = true;
			return;
		}

		try
		{
			// ReadBytes returns fewer bytes when the file is shorter, which the length check below
			// rejects; bytes past 976 are never read.
			m_aoData = l_brReader.ReadBytes(m_iByteNum);
		}
		catch (IOException ex)
		{
			Debug.Log(ex.Message + "\n Cannot read from file.");
			l_brReader.Close();
			m_bLoaded = true;
			return;
		}

		l_brReader.Close();

		if (m_aoData == null || m_aoData.Length != m_iByteNum)
		{
			Debug.Log("Data not found or not all read!");
			m_bLoaded = true;
			return;
		}

		LoadSaveData();

		Debug.Log("Load");
	}

	public void Save()
	{
		m_aoData = new byte[m_iByteNum];

		FillSaveData();

		FileStream l_fsOutFile;
		BinaryWriter l_bwWriter;

		try
		{
			// FileMode.Create replaces any existing save file, truncating it.
			l_fsOutFile = new FileStream("sadata.sav", FileMode.Create);
			l_bwWriter = new BinaryWriter(l_fsOutFile);
		}
		catch (IOException ex)
		{
			Debug.Log(ex.Message + "\n Cannot create file.");
			return;
		}
		catch (System.IO.IsolatedStorage.IsolatedStorageException ex)
		{
			Debug.Log(ex.Message);
			return;
		}

		try
		{
			l_bwWriter.Write(m_aoData);
		}
		catch (IOException ex)
		{
			Debug.Log(ex.Message + "\n Cannot write to file.");
			l_bwWriter.Close();
			return;
		}

		l_bwWriter.Close();

		Debug.Log("Saved");
	}



	#region FillLoadFunctions

	/// <summary>
	/// Writes iLength consecutive PlayerPrefs values into m_aoData starting at iStartIndex. The key
	/// is sKey plus either the index i or ConvertToString(i). Ints take 4 bytes at iStartIndex +
	/// 4i; strings are parsed as long and take 8 bytes at iStartIndex + 8i. Example: the tower
	/// block starts at 0 with 9 ints, filling bytes 0–35, so the next block starts at 36.
	/// BitConverter uses the running machine's byte order, matched by the reads in
	/// LoadDataWithLoop.
	/// </summary>
	private void FillDataWithLoop(int iStartIndex, int iLength, string sKey, bool isInt = true, bool indexConversionThroughAction = false, DataEvent ConvertToString = null, int iDefaultValue = 0)
	{
		for (int i = 0; i < iLength; ++i)
		{
			if (isInt)
			{
				if (indexConversionThroughAction)
				{
					System.BitConverter.GetBytes(PlayerPrefs.GetInt(sKey + ConvertToString(i), iDefaultValue)).CopyTo(m_aoData, iStartIndex + i * 4);
				}
				else
				{
					System.BitConverter.GetBytes(PlayerPrefs.GetInt(sKey + i, iDefaultValue)).CopyTo(m_aoData, iStartIndex + i * 4);
				}
			}
			else
			{
				if (indexConversionThroughAction)
				{
					// The stored string must parse as a long, otherwise long.Parse throws; a
					// missing key falls back to the default value as text.
					System.BitConverter.GetBytes(long.Parse(PlayerPrefs.GetString(sKey + ConvertToString(i), iDefaultValue.ToString()))).CopyTo(m_aoData, iStartIndex + i * 8);
				}
				else
				{
					System.BitConverter.GetBytes(long.Parse(PlayerPrefs.GetString(sKey + i, iDefaultValue.ToString()))).CopyTo(m_aoData, iStartIndex + i * 8);
				}
			}
		}
	}

    /// <summary>
    /// Mirror of FillDataWithLoop: reads each slot at the same offsets and stores it under the same
    /// key, writing 8-byte values back as decimal strings so the string keys keep their format.
    /// </summary>
    private void LoadDataWithLoop(int iStartIndex, int iLength, string sKey, bool isInt = true, bool indexConversionThroughAction = false, DataEvent ConvertToString = null, int iDefaultValue = 0)
	{
		for (int i = 0; i < iLength; ++i)
		{
			if (isInt)
			{
				if (indexConversionThroughAction)
				{
					PlayerPrefs.SetInt(sKey + ConvertToString(i), System.BitConverter.ToInt32(m_aoData, iStartIndex + i * 4));
				}
				else
				{
					PlayerPrefs.SetInt(sKey + i, System.BitConverter.ToInt32(m_aoData, iStartIndex + i * 4));
				}
			}
			else
			{
				if (indexConversionThroughAction)
				{
                    PlayerPrefs.SetString(sKey + ConvertToString(i), System.BitConverter.ToInt64(m_aoData, iStartIndex + i * 8).ToString());
				}
				else
				{
					PlayerPrefs.SetString(sKey + i, System.BitConverter.ToInt64(m_aoData, iStartIndex + i * 8).ToString());
				}
			}
		}
	}

    /// <summary>
    /// Key suffix is the enum member name; an index with no matching member yields its number as
    /// text.
    /// </summary>
    private string ConvertToTowerType(int i)
	{
		return string.Empty + (TowerXMLManager.eTowerType)i;
	}

    private string ConvertToPowerUpType(int i)
	{
		return string.Empty + (PowerUpManager.ePowerUpType)i;
	}

    /// <summary>
    /// i must stay below the 26 entries of m_aiEnemiesID.
    /// </summary>
    private string ConvertToEnemyID(int i)
	{
		return string.Empty + m_aiEnemiesID[i];
	}

	#endregion



	#region Save/Load data

	/// <summary>
	/// Blocks are packed back to back with no gaps, e.g. 24 levels × 4 bytes from 188 ends at 284,
	/// where a single int follows; the two 8-byte blocks occupy 584–775 and 776–871.
	/// </summary>
	private void FillSaveData()
	{
        FillDataWithLoop(0, 9, m_ksTower, true, true, ConvertToTowerType, 2);
		FillDataWithLoop(36, 6, m_ksPUSave, true, false, null, 0);
        FillDataWithLoop(60, 6, m_ksPowerUp, true, true, ConvertToPowerUpType, 0);
        FillDataWithLoop(84, 26, m_ksEnemy, true, true, ConvertToEnemyID, 0);
		FillDataWithLoop(188, 24, m_ksLevelSave, true, false, null, 0);
		System.BitConverter.GetBytes(PlayerPrefs.GetInt(LevelMenuSliceManager.s_ksLevelButtonToFocusOn, 0)).CopyTo(m_aoData, 284);
		FillDataWithLoop(288, 24, FinalMenu.m_ksLevelStarsTitle, true, false, null, 0);
		FillDataWithLoop(384, 24, FinalMenu.m_ksLevelScore, true, false, null, 0);
		System.BitConverter.GetBytes(PlayerPrefs.GetInt(FinalMenu.m_ksTotalGameScore, 0)).CopyTo(m_aoData, 480);
		FillDataWithLoop(484, 24, m_ksStars, true, false, null, 0);
		// The bare "Stars" key is a separate value from the indexed "Stars0".."Stars23" keys
		// filled just above.
		System.BitConverter.GetBytes(PlayerPrefs.GetInt(m_ksStars, 0)).CopyTo(m_aoData, 580);
		FillDataWithLoop(584, 24, m_ksLevelsFinished, false, false, null, 0);
		FillDataWithLoop(776, 12, m_ksWeekPlayed, false, false, null, 0);
		FillDataWithLoop(872, 14, m_ksEnemiesKilled, true, false, null, 0);
		FillDataWithLoop(928, 5, m_ksOnlyOrNoTowerForLevels, true, false, null, 0);
		FillDataWithLoop(948, 5, m_ksManyPowerUp, true, false, null, 0);
		System.BitConverter.GetBytes(PlayerPrefs.GetInt(m_ksCoinTouched, 0)).CopyTo(m_aoData, 968);
		// Fuel comes from the Unibiller balance rather than PlayerPrefs and fills the last 4
		// bytes.
		System.BitConverter.GetBytes(Convert.ToInt32(Unibiller.GetCurrencyBalance(m_ksFuel))).CopyTo(m_aoData, 972);

	}

	private void LoadSaveData()
	{
        LoadDataWithLoop(0, 9, m_ksTower, true, true, ConvertToTowerType, 2);
        LoadDataWithLoop(36, 6, m_ksPUSave, true, false, null, 0);
        LoadDataWithLoop(60, 6, m_ksPowerUp, true, true, ConvertToPowerUpType, 0);
        LoadDataWithLoop(84, 26, m_ksEnemy, true, true, ConvertToEnemyID, 0);
		LoadDataWithLoop(188, 24, m_ksLevelSave, true, false, null, 0);
		PlayerPrefs.SetInt(LevelMenuSliceManager.s_ksLevelButtonToFocusOn, System.BitConverter.ToInt32(m_aoData, 284));
		LoadDataWithLoop(288, 24, FinalMenu.m_ksLevelStarsTitle, true, false, null, 0);
		LoadDataWithLoop(384, 24, FinalMenu.m_ksLevelScore, true, false, null, 0);
		PlayerPrefs.SetInt(FinalMenu.m_ksTotalGameScore, System.BitConverter.ToInt32(m_aoData, 480));
		LoadDataWithLoop(484, 24, m_ksStars, true, false, null, 0);
		PlayerPrefs.SetInt(m_ksStars, System.BitConverter.ToInt32(m_aoData, 580));
		LoadDataWithLoop(584, 24, m_ksLevelsFinished, false, false, null, 0);
		LoadDataWithLoop(776, 12, m_ksWeekPlayed, false, false, null, 0);
		LoadDataWithLoop(872, 14, m_ksEnemiesKilled, true, false, null, 0);
		LoadDataWithLoop(928, 5, m_ksOnlyOrNoTowerForLevels, true, false, null, 0);
		LoadDataWithLoop(948, 5, m_ksManyPowerUp, true, false, null, 0);
		PlayerPrefs.SetInt(m_ksCoinTouched, System.BitConverter.ToInt32(m_aoData, 968));
		// Flushes the restored PlayerPrefs to storage before the fuel balance is adjusted.
		PlayerPrefs.Save();
		// Fuel is held in a field rather than PlayerPrefs so FuelReady can adjust the balance
		// toward it.
		m_iNewLoadedFuel = System.BitConverter.ToInt32(m_aoData, 972);

        FuelReady();

	}

    /// <summary>
    /// Called once PlayerPrefs has been updated; brings the fuel balance in line with the loaded value.
    /// </summary>
    private void FuelReady()
    {
        // Adjusts by the difference: loaded 50 with 30 held credits 20; loaded 10 with 30 held
        // debits 20; equal values debit 0.
        var AmountOfFuel = (int)Unibiller.GetCurrencyBalance(m_ksFuel);
        if (m_iNewLoadedFuel > AmountOfFuel)
        {
            Unibiller.CreditBalance(m_ksFuel, (m_iNewLoadedFuel - AmountOfFuel));
        }
        else
        {
            Unibiller.DebitBalance(m_ksFuel, (AmountOfFuel - m_iNewLoadedFuel));
        }
        m_bLoaded = true;
    }

    /// <summary>
    /// Signature of the key suffix converters passed to the loop helpers.
    /// </summary>
    public delegate string DataEvent(int iIndex); 

	#endregion



	#endregion
}
