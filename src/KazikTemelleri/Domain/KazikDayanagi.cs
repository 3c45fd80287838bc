namespace KazikTemelleri.Domain;

/// <summary>Kazık ızgarasının alan içindeki dayanağı. 1..5 değerleri pencerenin liste sırasıdır (liste indeksi + 1).</summary>
public enum KazikDayanagi
{
    Otomatik,
    SolAlt,
    SolUst,
    SagAlt,
    SagUst,
    Merkez,
    Karma,
    Izgara
}
