namespace TELNEREX
{
    // Marshals an input's block event (serialInput.BlockAvailableEvent) onto a window's thread.
    public delegate void Delegate_onBlockAvailable(int serialChannel,
                                                   qsrPropertyBag DataProperties,
                                                   byte[] DataBlock,
                                                   int blockLength,
                                                   int blockSequenceNumber,
                                                   string[] fieldFragments);
}
