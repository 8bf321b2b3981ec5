#include "Timer.h"
#include "Timer.inl"
