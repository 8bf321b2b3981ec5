// Timer: measures elapsed time
class Timer { public: double Elapsed() const; };
