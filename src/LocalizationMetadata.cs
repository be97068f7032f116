/*
 * Metadata attached to a language or to one of its entries; the code reads none of it.
 */
using System;

[Serializable]
public class LocalizationMetadata
{
}
