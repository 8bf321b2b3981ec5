// Inline part of Timer
inline double Timer::Elapsed() const { return 0.0; }
