/*
 * Shows one read-only grid row per wall with its static and seismic results, target and status.
 * Rows that fail are drawn red and bold, and rows with no verdict are drawn gray. The Kopyala
 * button puts a caller-built text on the clipboard instead of reading the grid, so the copied text
 * and the grid can differ.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using QuadeLin.Ortak;

namespace BrireVio.RetainingStructures;

/// <summary>Bir etüdde birden çok duvar varsa, her birinin toptan göçme sonucunu tek ekranda/tek panoda derlemek için (kullanıcı her duvar profili için tek tek bakma-kopyalama zorunda kalmasın).</summary>
public sealed record RetainingToptanOzetSatiri(string Duvar, string GkStatik, string GkDeprem, string Hedef, string Durum, bool? Sagliyor);

public sealed class RetainingToptanOzetForm : Form
{
    private readonly string _kopyaMetni;
    private Label _not = null!;
    private DataGridView _grid = null!;
    private Panel _alt = null!;
    private Button _kopyala = null!;
    private Button _kapat = null!;

    public RetainingToptanOzetForm(IReadOnlyList<RetainingToptanOzetSatiri> satirlar, string[] basliklar, string kopyaMetni, string? ustNot = null)
    {
        _kopyaMetni = kopyaMetni;
        InitializeComponent();
        Text = OrtakDil.Metin("Tüm duvarlarda toptan göçme — özet");
        _kopyala.Text = OrtakDil.Metin("Kopyala");
        _kapat.Text = OrtakDil.Metin("Kapat");
        _not.Text = ustNot ?? "";

        _grid.Columns.Clear();
        string[] sutunAdlari = { "duvar", "statik", "deprem", "hedef", "durum" };
        // Creates as many columns as there are headers, up to five.
        for (int i = 0; i < sutunAdlari.Length && i < basliklar.Length; i++)
            _grid.Columns.Add(sutunAdlari[i], basliklar[i]);
        // Indexes columns 0–4, so basliklar needs at least five entries.
        _grid.Columns[0].FillWeight = 110f;
        _grid.Columns[1].FillWeight = 70f;
        _grid.Columns[2].FillWeight = 85f;
        _grid.Columns[3].FillWeight = 85f;
        _grid.Columns[4].FillWeight = 150f;

        Color kotuRenk = Color.FromArgb(200, 30, 30);
        Color seyrekRenk = Color.DimGray;
        foreach (RetainingToptanOzetSatiri satir in satirlar)
        {
            int idx = _grid.Rows.Add(satir.Duvar, satir.GkStatik, satir.GkDeprem, satir.Hedef, satir.Durum);
            // Sagliyor is three-state: false means failing (red, bold), null means no verdict
            // (gray), true keeps the default style.
            if (satir.Sagliyor == false)
            {
                _grid.Rows[idx].DefaultCellStyle.ForeColor = kotuRenk;
                _grid.Rows[idx].DefaultCellStyle.Font = new Font("Segoe UI", 9F, FontStyle.Bold);
            }
            else if (satir.Sagliyor == null)
            {
                _grid.Rows[idx].DefaultCellStyle.ForeColor = seyrekRenk;
            }
        }
    }

    private void _kopyala_Click(object? sender, EventArgs e)
    {
        // Any clipboard exception, such as a busy clipboard or empty text, is swallowed so the
        // dialog stays open.
        try { Clipboard.SetText(_kopyaMetni); }
        catch { }
    }

    private void _kapat_Click(object? sender, EventArgs e) => Close();

    /// <summary>
    /// WinForms docks the last-added controls first, so _alt and _not claim their edges before
    /// _grid fills what remains.
    /// </summary>
    private void InitializeComponent()
    {
        _not = new Label();
        _grid = new DataGridView();
        _alt = new Panel();
        _kopyala = new Button();
        _kapat = new Button();
        ((ISupportInitialize)_grid).BeginInit();
        _alt.SuspendLayout();
        SuspendLayout();
        _not.Dock = DockStyle.Top;
        _not.Height = 30;
        _not.Padding = new Padding(10, 8, 10, 0);
        _not.ForeColor = Color.DimGray;
        _not.Name = "_not";
        _not.Text = "";
        _grid.AllowUserToAddRows = false;
        _grid.AllowUserToDeleteRows = false;
        _grid.ReadOnly = true;
        _grid.RowHeadersVisible = false;
        _grid.BackgroundColor = Color.White;
        _grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
        _grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
        _grid.Dock = DockStyle.Fill;
        _grid.Name = "_grid";
        _kopyala.Dock = DockStyle.Right;
        _kopyala.Width = 120;
        _kopyala.Name = "_kopyala";
        _kopyala.Text = "Kopyala";
        _kopyala.Click += _kopyala_Click;
        _kapat.Dock = DockStyle.Right;
        _kapat.Width = 110;
        _kapat.Name = "_kapat";
        _kapat.Text = "Kapat";
        _kapat.Click += _kapat_Click;
        _alt.Dock = DockStyle.Bottom;
        _alt.Height = 46;
        _alt.Padding = new Padding(8, 8, 8, 8);
        _alt.Controls.Add(_kapat);
        _alt.Controls.Add(_kopyala);
        _alt.Name = "_alt";
        ClientSize = new Size(760, 420);
        MinimumSize = new Size(560, 300);
        Controls.Add(_grid);
        Controls.Add(_not);
        Controls.Add(_alt);
        FormBorderStyle = FormBorderStyle.Sizable;
        MaximizeBox = true;
        MinimizeBox = false;
        Name = "RetainingToptanOzetForm";
        ShowInTaskbar = false;
        StartPosition = FormStartPosition.CenterParent;
        Text = "Tüm duvarlarda toptan göçme — özet";
        _alt.ResumeLayout(false);
        ((ISupportInitialize)_grid).EndInit();
        ResumeLayout(false);
    }
}
