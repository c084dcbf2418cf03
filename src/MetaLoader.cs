/*
 * Loads the game's configuration tables from CSV text. A cached metaData.txt is preferred and
 * decrypted; the bundled Files/metaData resource is used when the cache is absent or fails to
 * decrypt. Each tagged section's rows go to the handler registered for its tag, which parses two
 * columns into a model for GameController. Success needs every registered table to receive rows,
 * and a failing cached file is deleted so the next load uses the resource.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using ConfigurationLibrary;
using Velvomex.Utils;

public class MetaLoader
{
    /// <summary>
    /// This is set on each LoadData call and read by every handler, so it holds for the whole parse
    /// of that call.
    /// </summary>
    static bool unitTesting = false;

    #region Load string
    public static bool LoadData(bool unitTest = false)
    {
        unitTesting = unitTest;

        string dataToParse = null;

        TextAsset textAsset = null;
        StreamReader streamReader = null;

        string path = GetPathForDownloadMeta();

        if (System.IO.File.Exists(path))
        {
            streamReader = File.OpenText(path);
            dataToParse = streamReader.ReadToEnd();
            streamReader.Close();

            try
            {
                // On a decryption failure the resource text replaces the file's text, and it still
                // goes through the newline and quote clean-up below.
                dataToParse = CryptoString.Decrypt(dataToParse);
            }
            catch (Exception)
            {
                textAsset = Resources.Load("Files/metaData") as TextAsset;
                dataToParse = textAsset.text;
                Debug.Log("Loading data from resources meta file");
            }

            // The escaped pairs are replaced before the lone escaped n. In the other order, the
            // text backslash, n, backslash, r would become a newline followed by a literal
            // backslash and r.
            dataToParse = dataToParse.Replace("\\n\\r", "\n");
            dataToParse = dataToParse.Replace("\\r\\n", "\n");
            dataToParse = dataToParse.Replace("\\n", "\n");
            // Every double quote is removed, so quoted fields lose their quotes, and a comma
            // inside them still splits the field.
            dataToParse = dataToParse.Replace("\"", string.Empty);
            dataToParse = string.Format("{0}", dataToParse);
        }
        else
        {
            textAsset = Resources.Load("Files/metaData") as TextAsset;
            dataToParse = textAsset.text;

            Debug.Log("Loading data from resources meta file");
        }

        if (string.IsNullOrEmpty(dataToParse))
        {
            Debug.Log("metaData data not found");
            return false;
        }
        else
        {
            try
            {
                // An incomplete table set is thrown so that it shares the cleanup path with parse
                // errors, such as a row with fewer than two columns.
                if (!LoadDataUsingCSV(dataToParse))
                {
                    throw new Exception("Invalid or incomplete file");
                }

            }
            catch (Exception e)
            {

                // In unit-test mode nothing is deleted or rethrown; the call only returns false.
                if (!unitTesting)
                {
                    // Deleting the cached file makes the next call use the bundled resource. With
                    // no cached file, the failing data came from the resource itself, and the
                    // exception propagates.
                    if (File.Exists(path))
                    {
                        File.Delete(path);
                    }
                    else
                    {
                        throw e;
                    }
                }

                return false;
            }
        }

        // The unload runs only on success; the early return paths skip it. The reader was already
        // closed after reading, so a bad file can be deleted above.
        if (textAsset != null)
        {
            Resources.UnloadAsset(textAsset);
        }

        if (streamReader != null)
        {
            streamReader.Close();
        }


        return true;
    }

    /// <summary>
    /// Maps each section tag to its row handler; its count, six, is the number of distinct tables a
    /// load must fill.
    /// </summary>
    static readonly Dictionary<string, Action<string[]>> AllMetaTables = new Dictionary<string, Action<string[]>>(){

        {"[STRENGTH UPGRADES]", LoadStrengthUpgradesData},
        {"[FIRST THROW UPGRADES]", LoadFirstThrowUpgradesData},
        {"[OFFLINE EARNING UPGRADES]", LoadOfflineEarningUpgradesData},

        {"[PLANETS DATA]", LoadPlanetsData},
        {"[BADGES DATA]", LoadBadgesData},

        {"[GOALS DATA]", LoadGoalsData},
    };

    /// <summary>
    /// Each section is a tag line, one skipped column-header line, data rows, then a line starting
    /// with [END]. For example, [GOALS DATA], id,distance, 1,100, 2,250, [END] calls LoadGoalsData
    /// twice. Sections with unknown tags, or with no data rows, are consumed but not counted.
    /// </summary>
    static bool LoadDataUsingCSV(string data)
    {
        int numberOfTablesLoaded = 0;
        string lastTableLoaded = string.Empty;

        StringReader reader = new StringReader(data);
        if (reader == null)
        {
            Debug.Log("metaData data not readable");
            return false;
        }

        string line;
        while ((line = reader.ReadLine()) != null)
        {
            string[] header = line.Split(',');

            string csvTableTag = header[0];
            bool headerSkip = false;
            // The line after [END] is read as the next tag, so sections must follow each other
            // directly.
            while ((line = reader.ReadLine()) != null)
            {
                string[] splitCsv = line.Split(',');
                if (splitCsv[0] == "[END]")
                {
                    break;
                }

                if (!headerSkip)
                {
                    headerSkip = true;
                }
                else if (AllMetaTables.ContainsKey(csvTableTag))
                {
                    // A tag is counted whenever it differs from the previously counted tag, so a
                    // table split into two separate sections counts twice.
                    if (!string.Equals(lastTableLoaded, csvTableTag))
                    {
                        lastTableLoaded = csvTableTag;
                        numberOfTablesLoaded++;
                    }

                    AllMetaTables[csvTableTag](splitCsv);
                }

            }
        }

        reader.Close();

        return numberOfTablesLoaded == AllMetaTables.Count;
    }

    public static string GetPathForDownloadMeta()
    {
        string name = "metaData.txt";
        string path = Application.temporaryCachePath;

        if (path.Equals(string.Empty))
        {
            path = Application.persistentDataPath;
		}

		return path + "/" + name;
	}
    #endregion

    #region DataTableHandlers

    //Table 1
    public static void LoadStrengthUpgradesData(string[] elements)
    {
        StrengthUpgradeModel strengthUpgradeModel = new StrengthUpgradeModel();

        strengthUpgradeModel.upgradeCost = Utility.ToDouble(elements[0]);
        strengthUpgradeModel.strength = Utility.ToFloat(elements[1]);

        // The test check comes after parsing, so malformed values still throw in unit-test mode.
        if (unitTesting) return;

        Singleton<GameController>.Instance.AddStrengthUpgradeCollectionData(strengthUpgradeModel);
    }

    // Table 2
    public static void LoadFirstThrowUpgradesData(string[] elements)
    {
        FirstThrowUpgradeModel firstThrowUpgradeModel = new FirstThrowUpgradeModel();

        firstThrowUpgradeModel.upgradeCost = Utility.ToDouble(elements[0]);
        firstThrowUpgradeModel.distance = Utility.ToFloat(elements[1]);

        if (unitTesting) return;

        Singleton<GameController>.Instance.AddFirstThrowUpgradeData(firstThrowUpgradeModel);
    }

    //Table 3
    public static void LoadOfflineEarningUpgradesData(string[] elements)
    {
        OfflineEarningUpgradeModel offlineEarningUpgradeModel = new OfflineEarningUpgradeModel();

        offlineEarningUpgradeModel.upgradeCost = Utility.ToDouble(elements[0]);
        offlineEarningUpgradeModel.offlineEarning = Utility.ToInt(elements[1]);

        if (unitTesting) return;

        Singleton<GameController>.Instance.AddOfflineEarningData(offlineEarningUpgradeModel);
    }

    //Table 4
    public static void LoadPlanetsData(string[] elements)
    {
        PlanetsModel newModel = new PlanetsModel();

        newModel.type = (Planets)Utility.ToInt(elements[0]);
        newModel.distance = Utility.ToDouble(elements[1]);

        if (unitTesting) return;

        Singleton<GameController>.Instance.AddPlanetsData(newModel);
    }

    //Table 5
    public static void LoadBadgesData(string[] elements)
    {
        BadgeModel newModel = new BadgeModel();

        newModel.badgeId = Utility.ToInt(elements[0]);
        newModel.distance = Utility.ToDouble(elements[1]);

        if (unitTesting) return;

        Singleton<GameController>.Instance.AddBadgessData(newModel);
    }

    //Table 6
    public static void LoadGoalsData(string[] elements)
    {
        GoalsModel newModel = new GoalsModel();

        newModel.goalId = Utility.ToInt(elements[0]);
        newModel.distance = Utility.ToDouble(elements[1]);

        if (unitTesting) return;

        Singleton<GameController>.Instance.AddGoalsData(newModel);
    }
    #endregion
}
