/*
 * Lists surcharge loads one row each and reports which one the user picked. Edit stores it in
 * Selected and Delete stores it in Removed. Every button but Cancel closes with OK, so callers
 * read both properties after the dialog returns.
 */
namespace Renvefen.Ui;
using System;using System.Collections.Generic;using System.ComponentModel;using System.Windows.Forms;
using U=Renvefen.Core.Uygulama.U;
using Renvefen.Core;

public sealed class LineLoadListDialog : Form
{
    private readonly List<Surcharge> _loads;
    private IContainer components; private ListBox loadList; private Button editButton,okButton,deleteButton,cancelButton;
    public LineLoadListDialog(List<Surcharge> loads)
    {
        _loads=loads; InitializeComponent(); Text=U.Pick(ama.apx.fZ(),ama.apx.fz());
        // Row order matches list order, so a row index is also an index into _loads.
        foreach(var l in loads) loadList.Items.Add($"{l.Name}{ama.apx.GA()}{l.StartX.ToString(ama.apx.CB())}{ama.apx.DE()}{l.EndX.ToString(ama.apx.CB())}{ama.apx.Ga()}{l.Points.Count}{ama.apx.GB()}{l.TotalForce().ToString(ama.apx.CB())}{ama.apx.fB()}"+(l.Active?string.Empty:U.Pick(ama.apx.Gb(),ama.apx.GC())));
        // Preselects the first row so Edit or Delete has a target without a click.
        if(loadList.Items.Count>0) loadList.SelectedIndex=0;
        editButton.Text=U.T.Edit.S;deleteButton.Text=U.T.Delete.S;cancelButton.Text=U.T.Cancel.S;
    }
    public Surcharge? Selected{get;private set;} public Surcharge? Removed{get;private set;}
    private void OnEditClick(object sender,EventArgs e){Selected=GetSelectedLoad();}
    private void OnDeleteClick(object sender,EventArgs e){Removed=GetSelectedLoad();}
    /// <summary>
    /// No selection (index -1) or an index past the list end yields null.
    /// </summary>
    private Surcharge? GetSelectedLoad(){return loadList.SelectedIndex<0||loadList.SelectedIndex>=_loads.Count?null:_loads[loadList.SelectedIndex];}
    protected override void Dispose(bool disposing){if(disposing&&components!=null)components.Dispose();base.Dispose(disposing);}
    private void InitializeComponent()
    {
        loadList=new ListBox();editButton=new Button();okButton=new Button();deleteButton=new Button();cancelButton=new Button();SuspendLayout();loadList.BorderStyle=BorderStyle.FixedSingle;loadList.Location=new System.Drawing.Point(12,12);loadList.Name=ama.apx.Gc();loadList.Size=new System.Drawing.Size(444,190);loadList.TabIndex=0;editButton.DialogResult=DialogResult.OK;editButton.Location=new System.Drawing.Point(12,214);editButton.Name=ama.apx.GD();editButton.Size=new System.Drawing.Size(100,30);editButton.TabIndex=1;editButton.Text=ama.apx.Gd();editButton.Click+=OnEditClick;okButton.DialogResult=DialogResult.OK;okButton.Location=new System.Drawing.Point(120,214);okButton.Name=ama.apx.fX();okButton.Size=new System.Drawing.Size(100,30);okButton.TabIndex=2;okButton.Text=ama.apx.GE();deleteButton.DialogResult=DialogResult.OK;deleteButton.Location=new System.Drawing.Point(228,214);deleteButton.Name=ama.apx.fx();deleteButton.Size=new System.Drawing.Size(80,30);deleteButton.TabIndex=3;deleteButton.Text=ama.apx.Ge();deleteButton.Click+=OnDeleteClick;cancelButton.DialogResult=DialogResult.Cancel;cancelButton.Location=new System.Drawing.Point(360,214);cancelButton.Name=ama.apx.bO();cancelButton.Size=new System.Drawing.Size(96,30);cancelButton.TabIndex=4;cancelButton.Text=ama.apx.P();Size=new System.Drawing.Size(480,320);Controls.Add(loadList);Controls.Add(editButton);Controls.Add(okButton);Controls.Add(deleteButton);Controls.Add(cancelButton);FormBorderStyle=FormBorderStyle.FixedSingle;Name=ama.apx.GF();StartPosition=FormStartPosition.CenterParent;Text=ama.apx.fZ();ResumeLayout(false);
    }
}
