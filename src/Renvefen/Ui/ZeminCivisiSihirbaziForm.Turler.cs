using Renvefen.Core.Uygulama;
using Renvefen.Core;
using System.Runtime.CompilerServices;

namespace Renvefen.Ui;

public partial class ZeminCivisiSihirbaziForm
{
    /// <summary>Önizleme çiziminde vurgulanan öğe (önizleme kipleri listesinin sırası).</summary>
    internal enum OnizlemeVurgusu
    {
        A,
        a,
        B,
        b,
        C,
        c,
        D
    }

    /// <summary>Uzun boy iyileştirmesinin beklenen sonucu.</summary>
    private sealed class aou
    {
    }

    // The form keeps a compiler-shaped async state-machine struct that no code starts; these two
    // members complete its interface. MoveNext has no states to run.
    private partial struct apu
    {
        public void MoveNext()
        {
        }

        public void SetStateMachine(IAsyncStateMachine stateMachine) => cou.SetStateMachine(stateMachine);
    }
}
