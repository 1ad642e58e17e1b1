/*
 * Rebuilds JLSXUI's right menu from acu_group rows whose group_no matches the current noun number,
 * reached through a static instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class JLSXCtrl : MonoBehaviour
{
    public static JLSXCtrl instance;

    public JLSXUICtrl JLSXUI;

    private void Awake()
    {
        // Only the first component to wake becomes the instance; later ones keep running.
        if (instance == null)
        {
            instance = this;
        }
    }

    public void InitAll()
    {
        Assets.Scripts.Repository.DbRepository<DB_Classes.acu_group> bll = new Assets.Scripts.Repository.DbRepository<DB_Classes.acu_group>();
        bll.CreateDb(PublicData.instance.dbPath);

        var list = bll.Select<DB_Classes.acu_group>(tmp => {
            if (tmp.group_no == PublicData.instance.ydjpNoun.nounNo)
            {
                return true;
            }
            return false;
        });

        // Clearing first keeps repeated calls from stacking duplicates.
        JLSXUI.jlRightMenuList.ForEach(entry => Destroy(entry.gameObject));
        JLSXUI.jlRightMenuList.Clear();
        foreach (var item in list)
        {
            // Ids are one-based: id "3" gives index 2.
            JLSXUI.InitRMPic(int.Parse(item.id) - 1);
        }

        bll.Close();
    }

    public void InitRMList()
    {

    }

	void Update ()
    {
		
	}
}
