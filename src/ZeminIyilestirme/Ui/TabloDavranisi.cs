using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace ZeminIyilestirme.Ui
{
    /// <summary>Paylaşılan DataGridView davranışları.
    /// CurrentCellDirtyStateChanged + CellValueChanged pattern'i tüm
    /// tablolarda tek şablondan kullanılır.</summary>
    public static class TabloDavranisi
    {
        /// <summary>
        /// Tables with a read already queued. The set is static and shared by all tables, and a
        /// table stays in it until its read has run.
        /// </summary>
        static readonly HashSet<DataGridView> abq = new HashSet<DataGridView>();

        /// <summary>Yazı genişliği sütundan taşınca metin hücrede satır sararak
        /// tüm adıyla görünür. Satır yüksekliği içeriğe göre otomatik büyür.
        /// Tablo yerleşiminden sonra bir kez çağrılır.</summary>
        public static void SarmaUygula(Control kok)
        {
            // Walks all descendants recursively. Grids added after the call are not changed.
            foreach (Control k in kok.Controls)
            {
                if (k is DataGridView t)
                {
                    t.ColumnHeadersDefaultCellStyle.WrapMode = DataGridViewTriState.True;
                    t.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
                    t.DefaultCellStyle.WrapMode = DataGridViewTriState.True;
                    t.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
                }
                SarmaUygula(k);
            }
        }

        /// <summary>Sütun başlığıyla SIRALAMA DEVRE DIŞI; sonradan eklenen
        /// sütunlar da sıralanamaz yapılır.</summary>
        public static void SiralamayiKapat(DataGridView t)
        {
            foreach (DataGridViewColumn c in t.Columns) c.SortMode = DataGridViewColumnSortMode.NotSortable;
            // Columns added later also get NotSortable, through one more handler for each call.
            t.ColumnAdded += (s, ev) => ev.Column.SortMode = DataGridViewColumnSortMode.NotSortable;
        }

        /// <summary>CurrentCellDirtyStateChanged + CellValueChanged pattern'i
        /// kullanılır (checkbox/combo hücre düzenleme kapanmadan işlenir,
        /// anında fark edilsin).</summary>
        public static void Kur(DataGridView t, Action oku)
        {
            SiralamayiKapat(t);
            t.EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2;
            // With this false, Tab moves between cells instead of leaving the grid.
            t.StandardTab = false;
            t.AllowUserToAddRows = false;
            t.AllowUserToDeleteRows = false;
            t.CurrentCellDirtyStateChanged += (s, ev) =>
            {
                // The event also fires when the cell turns clean, including after the CommitEdit
                // below. This return stops that from committing again.
                if (!t.IsCurrentCellDirty)
                {
                    return;
                }
                DataGridViewColumn kol = t.CurrentCell?.OwningColumn;
                // Only check box and combo cells commit at once. Text cells reach the read through
                // CellEndEdit.
                if (kol is DataGridViewCheckBoxColumn || kol is DataGridViewComboBoxColumn)
                {
                    t.CommitEdit(DataGridViewDataErrorContexts.Commit);
                }
            };
            t.CellValueChanged += (s, ev) =>
            {
                // Header cells report index -1.
                if (ev.RowIndex < 0 || ev.ColumnIndex < 0)
                {
                    return;
                }
                DataGridViewColumn kol = t.Columns[ev.ColumnIndex];
                if (kol is DataGridViewCheckBoxColumn || kol is DataGridViewComboBoxColumn)
                {
                    // CellValueChanged and CellEndEdit can both fire in the same turn. Routing
                    // both through Ertele gives a single read.
                    Ertele(t, oku);
                }
            };
            t.CellEndEdit += (s, ev) =>
            {
                if (ev.RowIndex < 0)
                {
                    return;
                }
                Ertele(t, oku);
            };
            // Numerik hücreye harf/boş yazmak yakalanmayan FormatException üretir;
            // hata yutulur ve düzenleme iptal edilir.
            t.DataError += (s, ev) => { ev.ThrowException = false; ev.Cancel = true; };
        }

        /// <summary>Okumayı olay işlendikten SONRA çalıştırır; aynı tablo için
        /// bekleyen bir okuma varken yenisi eklenmez.</summary>
        public static void Ertele(DataGridView t, Action is_)
        {
            // Add returns false when a read for this table is already waiting.
            if (!abq.Add(t))
            {
                return;
            }
            // BeginInvoke needs a window handle, so without one the read runs immediately.
            if (!t.IsHandleCreated)
            {
                try
                {
                    is_();
                }
                finally
                {
                    // The table is removed even if the read throws, so later reads are not
                    // blocked.
                    abq.Remove(t);
                }
                return;
            }
            // Queues the read on the UI thread, to run after the current grid event has finished.
            t.BeginInvoke(new Action(() =>
            {
                try
                {
                    is_();
                }
                finally
                {
                    abq.Remove(t);
                }
            }));
        }

        /// <summary>Tabloyu yeniden kurarken mevcut hücreyi ve kaydırma konumunu korur.</summary>
        public static void Koruyarak(DataGridView t, Action kur)
        {
            int im = t.CurrentCell?.RowIndex ?? -1;
            int ic = t.CurrentCell?.ColumnIndex ?? -1;
            // This is -1 when no row is shown.
            int kaydirma = t.FirstDisplayedScrollingRowIndex;
            kur();
            try
            {
                // A hidden cell cannot become the current cell, so it is skipped.
                if (im >= 0 && im < t.Rows.Count && ic >= 0 && ic < t.Columns.Count && t.Rows[im].Cells[ic].Visible)
                {
                    t.CurrentCell = t.Rows[im].Cells[ic];
                }
                if (kaydirma >= 0 && kaydirma < t.Rows.Count)
                {
                    t.FirstDisplayedScrollingRowIndex = kaydirma;
                }
            }
            catch
            {
                // Satır ayıklaması sonrası eski hücre index'i geçersiz kalır.
            }
        }
    }
}
