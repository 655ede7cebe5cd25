/*
 * Applies a stat buff. Calculation works out each bonus from the buff config, AttachBuff adds the
 * bonuses to BNode as ints and registers the buff, and DettchBuff subtracts the same stored values
 * and then destroys the component. The bonuses are kept in fields so detaching removes exactly
 * what attaching added, which means they must not change in between.
 */
using UnityEngine;

public class BuffAttribute : BuffStatus
{
    public float addAtk = 0;
    public float addDef = 0;
    public float addHp = 0;
    public float addHit = 0;
    public float addCrit = 0;
    public float addDge = 0;
    public float addMoveSpeed = 0;
    public float addAtkSpeed = 0;
    public float addEngry = 0;
    public override void Calculation()
    {
        // In percentage mode Coefficient is a percent of the original stat; for example,
        // Coefficient 20 on a Def of 150 gives 30. AtkMax, Def and HP are cast to int before
        // multiplying.
        if (bci.Percentage)
        {
            if (bci.ApdAtk)
            {
                addAtk = (int)BNode.OriData.AtkMax * Coefficient * 0.01f;
            }
            if (bci.ApdDef)
            {
                addDef = (int)BNode.OriData.Def * Coefficient * 0.01f;
            }
            if (bci.ApdHp)
            {
                addHp = (int)BNode.OriData.HP * Coefficient * 0.01f;
            }
            if (bci.ApdHit)
            {
                addHit = BNode.OriData.Hit * Coefficient * 0.01f;
            }
            if (bci.ApdCrit)
            {
                addCrit = BNode.OriData.Crt * Coefficient * 0.01f;
            }
            if (bci.ApdDge)
            {
                addDge = BNode.OriData.Dge * Coefficient * 0.01f;
            }
            if (bci.ApdMoveSpeed)
            {
                addMoveSpeed = BNode.OriData.MoveSpeed * Coefficient * 0.01f;
            }
            // AddEnergy picks the source: 1 reads SecondAngry, 2 reads AttAngry and 3 reads
            // DefAngry.
            if (bci.AddEnergy == 1)
            {
                addEngry = BNode.OriData.SecondAngry * Coefficient * 0.01f;
            }
            else if (bci.AddEnergy == 2)
            {
                addEngry = BNode.OriData.AttAngry * Coefficient * 0.01f;
            }
            else if (bci.AddEnergy == 3)
            {
                addEngry = BNode.OriData.DefAngry * Coefficient * 0.01f;
            }
        }
        else
        {
            if (bci.ApdAtk)
            {
                addAtk = Coefficient;
            }
            if (bci.ApdDef)
            {
                addDef = Coefficient;
            }
            if (bci.ApdHp)
            {
                addHp = Coefficient;
            }
            if (bci.ApdHit)
            {
                addHit = Coefficient;
            }
            if (bci.ApdCrit)
            {
                addCrit = Coefficient;
            }
            if (bci.ApdDge)
            {
                addDge = Coefficient;
            }
            if (bci.ApdMoveSpeed)
            {
                addMoveSpeed = Coefficient;
            }
            // Any positive AddEnergy takes the flat coefficient.
            if (bci.AddEnergy > 0)
            {
                addEngry = Coefficient;
            }
        }
    }

    public override void AttachBuff()
    {
        Calculation();

        // Each bonus is cast to int when applied, and Hp and HpMax go up together.
        BNode.AtkMax += (int)addAtk;
        BNode.Def += (int)addDef;
        BNode.Hp += (int)addHp;
        BNode.HpMax += (int)addHp;
        BNode.Hit += (int)addHit;
        BNode.Crt += (int)addCrit;
        BNode.Dge += (int)addDge;
        BNode.MoveSpeed += (int)addMoveSpeed;

        // Only AddEnergy 1 and 2 change a value on BNode here.
        if (bci.AddEnergy == 1)
        {
            Debug.Log("AttachBuff:" + bci.AddEnergy);
            BNode.sencodAngry +=addEngry;
        }
        else if (bci.AddEnergy == 2)
        {
            BNode.attAngry += addEngry;
        }
        BNode.AddBuff(bci.CoverID, this);
    }

    public override void DettchBuff()
    {
        base.DettchBuff();

        BNode.AtkMax -= (int)addAtk;
        BNode.Def -= (int)addDef;

        // Hp itself is not reduced, only clamped to the new maximum. For example, Hp 900 with
        // HpMax 1000 and addHp 200 ends at 800.
        BNode.HpMax -= (int)addHp;
       
        if (BNode.Hp > BNode.HpMax)
        {
            BNode.Hp =BNode.HpMax;
        }
        BNode.Hit -= (int)addHit;
        BNode.Crt -= (int)addCrit;
        BNode.Dge -= (int)addDge;
        BNode.MoveSpeed -= (int)addMoveSpeed;
        if (bci.AddEnergy == 1)
        {
            BNode.sencodAngry -= addEngry;
        }
        else if (bci.AddEnergy == 2)
        {
            BNode.attAngry -= addEngry;
        }
        BNode.RemoveBuffData(this);
        // The component removes itself after unregistering its buff data.
        Destroy(this);
    }
}
