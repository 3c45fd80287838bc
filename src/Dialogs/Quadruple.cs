/*
 * Immutable value type grouping four doubles, compared by value as a record.
 */
namespace Dialogs;

internal readonly record struct Quadruple(double First, double Second, double Third, double Fourth);
